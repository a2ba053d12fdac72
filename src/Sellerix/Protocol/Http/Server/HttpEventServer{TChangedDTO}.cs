/*
 * Fixes the event data type to CustomHttpEventData and turns the event built by the generic base
 * into serialized bytes for HTTP delivery. Both public methods run the same lookup and build. One
 * also returns the missed-event tracking flag, and the other discards it.
 */
using Microsoft.Extensions.Logging;
using Sellerix.Protocol.Http.Events;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Protocol.Types.Interfaces;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Server
{
    public class HttpEventServer<TChangedDTO> : HttpEventServer<TChangedDTO, CustomHttpEventData>, IHttpEventServer<TChangedDTO> where TChangedDTO : IBaseDTO
    {
        public HttpEventServer(IProtocolSerializer serializer, BaseHttpEvents events, ILogger<HttpEventServer<TChangedDTO>> logger) : base(serializer, events, logger)
        {
        }

        /// <summary>
        /// The method's TEventData is the response type, constrained to IBaseResponse. It is not
        /// the event data type, which this class fixes to CustomHttpEventData.
        /// </summary>
        public (byte[], bool) ProcessResponseWithTrackMissingEvent<TEventData>(TEventData eventData, TChangedDTO changePropertiesDto) where TEventData : IBaseResponse
        {
            var (httpEventData, trackMissedEvent) = base.ProcessResponse(eventData, changePropertiesDto);
            // The serializer is given the built object's runtime type, so the declared type of the
            // tuple element does not decide the output shape.
            return (base.Serializer.Serialize(httpEventData, httpEventData.GetType()), trackMissedEvent);
        }

        public byte[] ProcessResponse<TEventData>(TEventData eventData, TChangedDTO changePropertiesDto) where TEventData : IBaseResponse
        {
            var (httpEventData, _) = base.ProcessResponse(eventData, changePropertiesDto);
            return base.Serializer.Serialize(httpEventData, httpEventData.GetType());
        }


    }
}
