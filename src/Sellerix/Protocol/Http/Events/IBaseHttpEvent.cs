/*
 * Contract for HTTP notification handlers: each one turns a response and a changed-properties DTO
 * into event data.
 */
using Sellerix.Logger;
using Sellerix.Protocol.BaseNetwork;
using Sellerix.Protocol.CustomEvents;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;
using System;

namespace Sellerix.Protocol.Http.Events
{
    /// <summary>
    /// Event will be raised when we received notification from server.
    /// </summary>
    public interface IBaseHttpEvent : IBaseEvent
    {
        [Obsolete("Please use generic method: ProcessResponse<TEventData>")]
        IEventData ProcessResponse(IBaseResponse dataContract, IBaseDTO changePropertiesDTO);

        /// <summary>
        /// In this preferred form the caller picks the event data type, which needs a parameterless
        /// constructor so that it can be created.
        /// </summary>
        TEventData ProcessResponse<TEventData>(IBaseResponse dataContract, IBaseDTO changePropertiesDTO)
                                                          where TEventData : IEventData, new();
    }
}
