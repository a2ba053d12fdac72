/*
 * Adapts the generic BaseEvent response processing to the IBaseHttpEvent interface, whose methods
 * take untyped response and DTO arguments.
 */
using Sellerix.Logger;
using Sellerix.Protocol.CustomEvents;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;
using System;

namespace Sellerix.Protocol.Http.Events
{
    /// <summary>
    /// Base class for notification event handlers
    /// </summary>
    public abstract class BaseHttpEvent<T, TCodeType, TR1> : BaseEvent<T, TCodeType, TR1>, IBaseHttpEvent 
        where T : IBaseResponse, new()
        where TCodeType : struct
        where TR1 : IBaseDTO, new()
    {
        /// <summary>
        /// This hides the base member, so callers holding a BaseEvent reference still reach the
        /// base version; this one always builds CustomHttpEventData.
        /// </summary>
        [Obsolete("Please use generic method: ProcessResponse<TEventData>")]
        public new IEventData ProcessResponse(T dataContract, TR1 changePropertiesDTO)
        {
            return ProcessResponse<CustomHttpEventData>(dataContract, changePropertiesDTO);
        }

        [Obsolete("Please use generic method: ProcessResponse<TEventData>")]
        public new IEventData ProcessResponse(IBaseResponse dataContract, IBaseDTO changePropertiesDTO)
        {
            // Both casts throw InvalidCastException when the arguments are not T and TR1 at run
            // time; on success the call goes through the typed obsolete overload above.
            return ProcessResponse((T)dataContract, (TR1)changePropertiesDTO);
        }

        public new TEventData ProcessResponse<TEventData>(IBaseResponse dataContract, IBaseDTO changePropertiesDTO)
                                            where TEventData : IEventData, new()
        {
            return base.ProcessResponse<TEventData>((T)dataContract, (TR1)changePropertiesDTO);
        }
    }
}
