/*
 * Contract for turning a response and its changed DTO into serialized event bytes, optionally
 * together with the event's missed-event tracking flag.
 */
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Server
{
    public interface IHttpEventServer<in TChangedDTO> where TChangedDTO : IBaseDTO
    {
        (byte[], bool) ProcessResponseWithTrackMissingEvent<TEventData>(TEventData eventData, TChangedDTO changePropertiesDto)
            where TEventData : IBaseResponse;

        byte[] ProcessResponse<TEventData>(TEventData eventData, TChangedDTO changePropertiesDto)
            where TEventData : IBaseResponse;
    }
}
