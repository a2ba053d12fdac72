/*
 * Turns a request body into a response for one operation. The body is deserialized as the
 * operation's RequestType through the injected serializer and passed to the application's
 * IOperationHandlers. The returned response and changed DTO are then packed into a new object from
 * the subclass's ResponseInstance. The sync and async entry points share the deserialize and pack
 * steps and differ only in which handler method runs. Every response built here has return code 0,
 * and exceptions from deserializing or from the handlers reach the caller.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Sellerix.Protocol.CustomOperations;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Protocol.Types.Interfaces;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Server
{
    /// <summary>
    /// Reads a request body as the operation's request type, runs the handlers and wraps their
    /// result in a response.
    /// </summary>
    public abstract class OperationServer<TCodeType, TErrorType, TChangedDTO, TServerPeer, TOperationResponse>
        where TCodeType : struct where TErrorType : struct where TChangedDTO : IBaseDTO where TServerPeer : IPeer
        where TOperationResponse : IOperationResponse
    {
        /// <summary>
        /// Used only to read request bodies; responses are stored through the response's own
        /// parameter methods.
        /// </summary>
        private readonly IProtocolSerializer _serializer;
        private readonly IOperationHandlers<TChangedDTO> _operationHandlers;

        protected ILogger Logger { get; }

        protected OperationServer(IProtocolSerializer serializer, IOperationHandlers<TChangedDTO> operationHandlers, ILogger logger)
        {
            _serializer = serializer;
            _operationHandlers = operationHandlers;
            Logger = logger;
        }

        /// <summary>
        /// Called once per response, and that object is filled and returned, so each call needs a
        /// fresh instance.
        /// </summary>
        protected abstract TOperationResponse ResponseInstance();

        public TOperationResponse OnOperationRequest(IBaseOperation operation, byte[] bytes, TServerPeer serverPeer, ILogger logger)
        {
            // The logger argument is the one used for this call; the Logger property is not used
            // here.
            var request = Deserialize(operation, bytes, serverPeer, logger);
            var response = _operationHandlers.OnOperationRequest(operation, request, serverPeer, out var changedDTO);
            return Response(operation, response, changedDTO);
        }

        /// <summary>
        /// Only the handler receives the token.
        /// </summary>
        public async Task<TOperationResponse> OnOperationRequestAsync(IBaseOperation operation, byte[] bytes, TServerPeer serverPeer, CancellationToken cancellationToken, ILogger logger)
        {
            var request = Deserialize(operation, bytes, serverPeer, logger);
            // Deserializing happens before this await and cannot be cancelled; only the handler
            // sees the token.
            var (response, changedDTO) = await _operationHandlers.OnOperationRequestAsync(operation, request, serverPeer, cancellationToken);
            return Response(operation, response, changedDTO);
        }

        private IBaseRequest Deserialize(IBaseOperation operation, byte[] bytes, TServerPeer serverPeer, ILogger logger)
        {
            // The check avoids boxing the log arguments when debug logging is off.
            if (logger.IsEnabled(LogLevel.Debug))
            {
                // A null body throws NullReferenceException here only when debug logging is on;
                // otherwise ProtocolSerializer turns a null or empty body into a null request,
                // which still reaches the handlers.
                logger.LogDebug("[{0}] '{1}' userId={2} Request: length={3}", operation.Code, operation.CodeName, serverPeer.Id, bytes.Length);
            }

            // The operation's RequestType must implement IBaseRequest, or this cast throws
            // InvalidCastException.
            return (IBaseRequest)_serializer.Deserialize(bytes, operation.RequestType);
        }

        /// <summary>
        /// Return code 0, the response under key 1 and the changed DTO under key 0.
        /// </summary>
        private TOperationResponse Response(IBaseOperation operation, IBaseResponse response, TChangedDTO changedDTO)
        {
            var operationResponse = ResponseInstance();
            operationResponse.OperationCode = operation.Code;
            operationResponse.ReturnCode = 0;
            operationResponse.SetBoxedParameters(response);
            operationResponse.AddBoxedToParameters(changedDTO);
            return operationResponse;
        }
    }
}
