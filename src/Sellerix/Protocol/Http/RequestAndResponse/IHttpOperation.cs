/*
 * Operation contract that carries HTTP headers and stores a response and a changed DTO as
 * parameters.
 */
using System.Collections.Generic;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    public interface IHttpOperation : IOperation
    {
        /// <summary>
        /// list of header parameters
        /// </summary>
        Dictionary<string, string> Headers { get; set; }

        /// <summary>
        /// Each generic and boxed pair does the same work; the boxed forms take interface-typed
        /// values when T is not known.
        /// </summary>
        void SetParameters<T>(T dataContract) where T : IBaseResponse;
        void SetBoxedParameters(IBaseResponse dataContract);

        void AddToParameters<T>(T dataContract) where T : IBaseDTO;
        void AddBoxedToParameters(IBaseDTO dataContract);

        T GetResponseFromParameters<T>() where T : IBaseResponse;
        T GetChangedFromParameters<T>() where T : IBaseDTO;
    }
}
