using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.CustomEvents
{
    /// <summary>
    /// Turns a response and a changed DTO into the data of a notification event.
    /// </summary>
    public interface IBaseEvent
    {
        /// <summary>
        /// Whether a peer that misses this event should get it later.
        /// </summary>
        bool TrackMissedEvent { get; }

        TEventData ProcessResponse<TEventData>(IBaseResponse dataContract, IBaseDTO changePropertiesDTO)
            where TEventData : IEventData, new();
    }
}
