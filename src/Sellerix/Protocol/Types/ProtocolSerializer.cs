using System;
using Sellerix.Protocol.Types.Interfaces;

namespace Sellerix.Protocol.Types
{
    /// <summary>
    /// The protocol's JSON serializer, for servers that take an IProtocolSerializer.
    /// </summary>
    public class ProtocolSerializer : IProtocolSerializer
    {
        public byte[] Serialize(object value, Type type)
        {
            return Serializer.Serialize(value, type);
        }

        public object Deserialize(byte[] bytes, Type type)
        {
            return Serializer.Deserialize(bytes, type);
        }
    }
}
