/*
 * Maps a response object to its configured HTTP event and passes it, with the changed DTO, to the
 * shared event-building pipeline of the base server. The result pairs the built event data with
 * that event configuration's flag for tracking missed events.
 */
using System;
using Microsoft.Extensions.Logging;
using Sellerix.Protocol.Http.Events;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Protocol.Server;
using Sellerix.Protocol.Types.Interfaces;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Server
{
    public abstract class HttpEventServer<TChangedDTO, TEventData> : EventServer<TChangedDTO, TEventData>
        where TChangedDTO : IBaseDTO where TEventData : class, IEventData, new()
    {
        private readonly BaseHttpEvents _events;

        protected HttpEventServer(IProtocolSerializer serializer, BaseHttpEvents events, ILogger<HttpEventServer<TChangedDTO, TEventData>> logger) : base(serializer, logger)
        {
            _events = events;
        }

        public (TEventData, bool) ProcessResponse(IBaseResponse dataContract, TChangedDTO changedDTO)
        {
            var dataContractType = dataContract.GetType();
            // The lookup key is the concrete runtime type of the response, not the declared type.
            // An unregistered type throws instead of producing a default event.
            if (!_events.TryGet(dataContractType, out var eventConfig))
            {
                throw new Exception("EventToBytes - Cannot find event by dataContract <" + dataContractType.Name + ">.");
            }

            return (base.ProcessResponse(eventConfig, dataContract, changedDTO), eventConfig.TrackMissedEvent);
        }
    }
}
