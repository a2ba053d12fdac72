using System;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.CustomEvents
{
    /// <summary>
    /// Base of the events raised for one response type.
    /// </summary>
    public abstract class BaseEvent<T, TCodeType, TR1>
        where T : IBaseResponse
        where TCodeType : struct
        where TR1 : IBaseDTO
    {
        public abstract TCodeType EventCode { get; }
        public abstract bool TrackMissedEvent { get; }

        /// <summary>
        /// New event data with the event's code, the response under key 1 and the changed DTO
        /// under key 0.
        /// </summary>
        public TEventData ProcessResponse<TEventData>(T dataContract, TR1 changePropertiesDTO)
            where TEventData : IEventData, new()
        {
            var eventData = new TEventData();
            eventData.OperationCode = Convert.ToByte(EventCode);
            eventData.SetBoxedParameters(dataContract);
            eventData.AddBoxedToParameters(changePropertiesDTO);
            return eventData;
        }
    }
}
