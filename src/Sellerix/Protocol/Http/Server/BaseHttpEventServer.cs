/*
 * Maps an HTTP response contract to its registered event by runtime type, then passes the event,
 * contract and changed DTO to the base event server's processing. The caller gets the resulting
 * event data paired with that event's missed-event tracking flag.
 */
using Microsoft.Extensions.Logging;
using Sellerix.Protocol.Http.Events;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Protocol.Server;
using Sellerix.Protocol.Types.Interfaces;
using Sellerix.Types.Interfaces;
using System;

namespace Sellerix.Protocol.Http.Server
{
    public abstract class BaseHttpEventServer<TChangedDTO, TEventData> : EventServer<TChangedDTO, TEventData>
        where TChangedDTO : IBaseDTO
        where TEventData : class, IEventData, new()
    {
        private readonly BaseHttpEvents _events;

        protected BaseHttpEventServer(IProtocolSerializer serializer, BaseHttpEvents events, ILogger<BaseHttpEventServer<TChangedDTO, TEventData>> logger)
            : base(serializer, logger)
        {
            _events = events;
        }

        public (TEventData eventData, bool trackMissEvent) ProcessResponse(IBaseResponse dataContract, TChangedDTO changedDTO)
        {
            var type = dataContract.GetType();

            // Lookup is keyed on the exact runtime type, so an unregistered response type throws
            // instead of producing event data.
            if (!_events.TryGet(type, out IBaseHttpEvent eventItem))
                throw new Exception("EventToBytes - Cannot find event by dataContract <" + type.Name + ">.");

            return (base.ProcessResponse(eventItem, dataContract, changedDTO), eventItem.TrackMissedEvent);
        }
    }
}
