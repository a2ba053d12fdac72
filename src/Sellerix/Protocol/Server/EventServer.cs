/*
 * Base for servers that turn a response and its changed DTO into event data. It keeps the
 * serializer for subclasses and passes each response to the chosen event, fixing TEventData as the
 * type the event creates.
 */
using Microsoft.Extensions.Logging;
using Sellerix.Protocol.CustomEvents;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Protocol.Types.Interfaces;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Server
{
    /// <summary>
    /// Builds the event data for a response through the event that handles it.
    /// </summary>
    public abstract class EventServer<TChangedDTO, TEventData>
        where TChangedDTO : IBaseDTO where TEventData : class, IEventData, new()
    {
        protected IProtocolSerializer Serializer { get; }

        protected EventServer(IProtocolSerializer serializer, ILogger logger)
        {
            Serializer = serializer;
        }

        /// <summary>
        /// The caller picks the event that matches the response; this step only supplies the event
        /// data type to build.
        /// </summary>
        protected TEventData ProcessResponse(IBaseEvent eventItem, IBaseResponse dataContract, TChangedDTO changedDTO)
        {
            return eventItem.ProcessResponse<TEventData>(dataContract, changedDTO);
        }
    }
}
