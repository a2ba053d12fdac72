/*
 * Response message carrying an operation code, a required short ReturnCode, optional serialized
 * parameters and an optional DebugMessage. The data member orders are 0 to 3. Only the constructor
 * that takes returnCode sets ReturnCode; the others leave it at 0. BaseHttpOperation attaches
 * headers only when ReturnCode is 0 or 1. The inherited Headers property has no DataMember mark
 * here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sellerix.Protocol.Http.Attributes;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    [DataContract]
    [Preserve]
    public class CustomHttpOperationResponse : CustomHttpOperation, IHttpOperationResponse
    {
        public CustomHttpOperationResponse()
        {
        }

        public CustomHttpOperationResponse(byte operationCode)
            : base(operationCode)
        {
        }

        public CustomHttpOperationResponse(byte operationCode, IBaseResponse dataContract)
            : base(operationCode, dataContract)
        {
        }

        public CustomHttpOperationResponse(byte operationCode, IBaseResponse dataContract, IBaseDTO changedDataContract)
            : base(operationCode, dataContract, changedDataContract)
        {
        }

        public CustomHttpOperationResponse(byte operationCode, short returnCode, Dictionary<byte, List<byte>> parameters)
            : base(operationCode, parameters)
        {
            // ReturnCode is set after the base constructor has stored the parameters.
            ReturnCode = returnCode;
        }

        /// <summary>
        /// Uses ReturnCode 0, which is one of the two codes that get response headers.
        /// </summary>
        public CustomHttpOperationResponse(byte operationCode, Dictionary<byte, List<byte>> parameters)
            : this(operationCode, 0, parameters)
        {
        }

        [Preserve]
        [DataMember(Order = 0, IsRequired = true)]
        public override byte OperationCode { get; set; }

        [Preserve]
        [DataMember(Order = 1, IsRequired = true)]
        public short ReturnCode { get; set; }

        [Preserve]
        [DataMember(Order = 2, IsRequired = false)]
        public override Dictionary<byte, List<byte>> Parameters { get; set; }

        /// <summary>
        /// DebugMessage is optional and is never set by any constructor.
        /// </summary>
        [Preserve]
        [DataMember(Order = 3, IsRequired = false)]
        public string DebugMessage { get; set; }
    }
}
