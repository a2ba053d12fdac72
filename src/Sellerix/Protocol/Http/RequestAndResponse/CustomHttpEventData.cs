/*
 * Event message that shares the operation-code and byte-parameter storage of CustomHttpOperation.
 * Each constructor forwards to the base, which can serialize a response and a changed DTO into
 * Parameters.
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
    public class CustomHttpEventData : CustomHttpOperation, IEventData
    {
        public CustomHttpEventData()
        {
        }

        public CustomHttpEventData(byte operationCode)
            : base(operationCode)
        {
        }

        public CustomHttpEventData(byte operationCode, IBaseResponse dataContract)
            : base(operationCode, dataContract)
        {
        }

        public CustomHttpEventData(byte operationCode, IBaseResponse dataContract, IBaseDTO changedDataContract)
            : base(operationCode, dataContract, changedDataContract)
        {
        }

        public CustomHttpEventData(byte operationCode, Dictionary<byte, List<byte>> parameters)
            : base(operationCode, parameters)
        {
        }

        /// <summary>
        /// The code is data member 0 and is required, so it must be present when the event is read.
        /// </summary>
        [Preserve]
        [DataMember(Order = 0, IsRequired = true)]
        public override byte OperationCode { get; set; }

        /// <summary>
        /// Parameters is member 1 and optional, so an event can arrive with no payload.
        /// </summary>
        [Preserve]
        [DataMember(Order = 1, IsRequired = false)]
        public override Dictionary<byte, List<byte>> Parameters { get; set; }

        /// <summary>
        /// Code is only another name for OperationCode; reading or writing either one touches the
        /// same value.
        /// </summary>
        public byte Code
        {
            get
            {
                return OperationCode;
            }

            set
            {
                OperationCode = value;
            }
        }
    }
}
