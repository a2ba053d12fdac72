using System.Collections.Generic;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// An operation code with its serialized parameters.
    /// </summary>
    public interface IOperation
    {
        byte OperationCode { get; set; }
        Dictionary<byte, List<byte>> Parameters { get; set; }

        /// <summary>
        /// Stores the response and the changed DTO by their runtime types, for callers that only
        /// have the interface type.
        /// </summary>
        void SetBoxedParameters(IBaseResponse dataContract);
        void AddBoxedToParameters(IBaseDTO dataContract);
    }
}
