using System;

namespace Sellerix.Protocol.Types.Interfaces
{
    /// <summary>
    /// Turns data contracts into the bytes sent between peers and back.
    /// </summary>
    public interface IProtocolSerializer
    {
        byte[] Serialize(object value, Type type);
        object Deserialize(byte[] bytes, Type type);
    }
}
