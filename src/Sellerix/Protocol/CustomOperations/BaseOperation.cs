using System;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.Protocol.Http.Operations;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.CustomOperations
{
    /// <summary>
    /// Runs the handler the application set for one operation and wraps its result in a response.
    /// </summary>
    public abstract class BaseOperation<TRequest, TResponse, TCodeType, TErrorType, TR1> : IBaseOperation
        where TRequest : IBaseRequest
        where TResponse : IBaseResponse
        where TCodeType : struct
        where TErrorType : struct
        where TR1 : IBaseDTO
    {
        public abstract TCodeType OperationCode { get; }

        public byte Code => Convert.ToByte(OperationCode);
        public string CodeName => OperationCode.ToString();
        public Type RequestType => typeof(TRequest);

        public OperationRequestHandler<TRequest, TResponse, TR1> RequestHandler { get; set; }
        public OperationRequestAsyncHandler<TRequest, Task<TResponse>> RequestAsyncHandler { get; set; }

        protected abstract IOperationResponse ResponseInstance();

        public IOperationResponse OnOperationRequest(TRequest request, IPeer peer)
        {
            var response = RequestHandler(request, peer, out var changePropertiesDTO);
            return Response(response, changePropertiesDTO);
        }

        /// <summary>
        /// The token is checked before the handler runs; the handler itself takes none.
        /// </summary>
        public async Task<IOperationResponse> OnOperationRequestAsync(TRequest request, IPeer peer, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var response = await RequestAsyncHandler(request, peer);
            return Response(response, default);
        }

        /// <summary>
        /// Return code 0, the response under key 1 and the changed DTO under key 0.
        /// </summary>
        private IOperationResponse Response(TResponse response, TR1 changePropertiesDTO)
        {
            var operationResponse = ResponseInstance();
            operationResponse.OperationCode = Code;
            operationResponse.ReturnCode = 0;
            operationResponse.SetBoxedParameters(response);
            operationResponse.AddBoxedToParameters(changePropertiesDTO);
            return operationResponse;
        }
    }
}
