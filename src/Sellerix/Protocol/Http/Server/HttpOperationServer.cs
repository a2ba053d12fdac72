/*
 * Routes an HTTP request, identified by a one-byte operation code, to its registered operation. It
 * checks the request headers that operation requires against the server peer, runs the operation
 * through the base operation server and then attaches response headers. The synchronous and
 * asynchronous entry points keep the same order: look up, validate headers, execute, then set
 * headers by return code. A failed lookup or header check returns an error response before the
 * operation runs, and UpdateHeaders is not applied to it. The outgoing X header value comes from
 * the peer's UpdateHeaderX.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Sellerix.Protocol.Http.Helpers;
using Sellerix.Protocol.Http.Operations;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Protocol.Server;
using Sellerix.Protocol.Types.Interfaces;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Server
{
    public abstract class HttpOperationServer<TCodeType, TErrorType, TChangedDTO, TServerPeer, THttpOperationResponse> : OperationServer<TCodeType, TErrorType, TChangedDTO, TServerPeer, THttpOperationResponse>, IHttpOperationServer<TServerPeer>
        
        where TCodeType : struct where TErrorType : struct where TChangedDTO : IBaseDTO where TServerPeer : IServerPeer
        where THttpOperationResponse : IHttpOperationResponse
    {
        /// <summary>
        /// Registry of operations keyed by operation code, used by both entry points to resolve the
        /// code.
        /// </summary>
        private readonly HttpOperations _httpOperations;
        
        protected HttpOperationServer(IProtocolSerializer serializer, IOperationHandlers<TChangedDTO> operationHandlers, HttpOperations httpOperations, ILogger<HttpOperationServer<TCodeType, TErrorType, TChangedDTO, TServerPeer, THttpOperationResponse>> logger) : base(serializer, operationHandlers, logger)
        {
            _httpOperations = httpOperations;
        }

        /// <summary>
        /// Checks each required header in order and returns false at the first failure. Headers the
        /// operation does not require are ignored. A required header must be present and non-empty.
        /// The X, app id and version headers are then checked by the peer, while any other required
        /// name passes with only a warning. An operation with no required headers always passes.
        /// </summary>
        protected virtual bool IsValidHeaders(IBaseHttpOperation operation, IDictionary<string, string> headers, TServerPeer serverPeer, ILogger logger)
        {
            foreach (var requiredHeader in operation.RequiredRequestHeaders)
            {
                // Key matching follows the comparer of the dictionary the caller passes in, so
                // that dictionary decides whether header names are case-sensitive.
                if(!headers.TryGetValue(requiredHeader, out var value))
                {
                    if (logger.IsEnabled(LogLevel.Warning))
                    {
                        logger.LogWarning("[{0}] '{1}' Header '{2}' required", operation.Code, operation.CodeName, requiredHeader);
                    }
                    return false;
                }

                if (string.IsNullOrEmpty(value))
                {
                    if (logger.IsEnabled(LogLevel.Warning))
                    {
                        logger.LogWarning("[{0}] '{1}' Header '{2}' is null or empty", operation.Code, operation.CodeName, requiredHeader);
                    }
                    return false;
                }

                // The cases are constants from Constants. A new peer-validated header needs both a
                // case here and a check method on IServerPeer.
                switch (requiredHeader)
                {
                    case Constants.HeaderX:
                        if (!serverPeer.IsValidHeaderX(value))
                        {
                            if (logger.IsEnabled(LogLevel.Warning))
                            {
                                logger.LogWarning("[{0}] '{1}' Header '{2}' is not valid with value '{3}'", operation.Code, operation.CodeName, requiredHeader, value);
                            }
                            return false;
                        }
                        break;

                    case Constants.HeaderX_APP_ID:
                        if (!serverPeer.IsValidAppId(value))
                        {
                            if (logger.IsEnabled(LogLevel.Warning))
                            {
                                logger.LogWarning("[{0}] '{1}' Header '{2}' is not valid with value '{3}'", operation.Code, operation.CodeName, requiredHeader, value);
                            }
                            return false;
                        }
                        break;

                    case Constants.HeaderX_APP_V:
                        if (!serverPeer.IsValidVersion(value))
                        {
                            if (logger.IsEnabled(LogLevel.Warning))
                            {
                                logger.LogWarning("[{0}] '{1}' Header '{2}' is not valid with value '{3}'", operation.Code, operation.CodeName, requiredHeader, value);
                            }
                            return false;
                        }
                        break;

                    default:
                        if (logger.IsEnabled(LogLevel.Warning))
                        {
                            logger.LogWarning("[{0}] '{1}' Header '{2}' with value '{3}', not checked'", operation.Code, operation.CodeName, requiredHeader, value);
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// An unknown code gives BadCode and a failed header check gives InvalidRequestHeaders,
        /// both before the operation is executed. Only a response from the executed operation goes
        /// through UpdateHeaders.
        /// </summary>
        public IHttpOperationResponse OnRequest(byte operationCode, byte[] bytes, IDictionary<string, string> requestHeaders, TServerPeer serverPeer, ILogger logger)
        {
            if (!_httpOperations.TryGetOperation(operationCode, out var operation))
            {
                return ErrorResponse(operationCode, Enums.HttpErrorCode.BadCode, $"Cannot find operation by code {operationCode}", serverPeer.Id);
            }

            if (logger.IsEnabled(LogLevel.Debug))
            {
                // Only header names are logged here, not their values.
                logger.LogDebug("[{0}] '{1}' userId={2} Request: headers=[{3}]", operationCode, operation.CodeName, serverPeer.Id, string.Join(", ", requestHeaders.Keys));
            }

            if (!IsValidHeaders(operation, requestHeaders, serverPeer, logger))
            {
                return ErrorResponse(operationCode, Enums.HttpErrorCode.InvalidRequestHeaders, "RequestHeaders validation failed", serverPeer.Id);
            }

            var response = OnOperationRequest(operation, bytes, serverPeer, logger);
            UpdateHeaders(operation, serverPeer, response, logger);
            return response;
        }

        public async Task<IHttpOperationResponse> OnRequestAsync(byte operationCode, byte[] bytes, IDictionary<string, string> requestHeaders, TServerPeer serverPeer, ILogger logger, CancellationToken cancellationToken)
        {
            // Cancellation is checked here before the lookup. After that, it is observed only
            // through the token handed to the base asynchronous execution.
            cancellationToken.ThrowIfCancellationRequested();

            if (!_httpOperations.TryGetOperation(operationCode, out var baseOperation))
            {
                return ErrorResponse(operationCode, Enums.HttpErrorCode.BadCode, $"Cannot find operation by code {operationCode}", serverPeer.Id);
            }

            if (logger.IsEnabled(LogLevel.Debug))
            {
                logger.LogDebug("[{0}] '{1}' userId={2} Request: headers=[{3}]", operationCode, baseOperation.CodeName, serverPeer.Id, string.Join(", ", requestHeaders.Keys));
            }

            if (!IsValidHeaders(baseOperation, requestHeaders, serverPeer, logger))
            {
                return ErrorResponse(operationCode, Enums.HttpErrorCode.InvalidRequestHeaders, "RequestHeaders validation failed", serverPeer.Id);
            }

            // The base call takes the token before the logger, unlike the argument order of this
            // method.
            var response = await base.OnOperationRequestAsync(baseOperation, bytes, serverPeer, cancellationToken, logger);
            UpdateHeaders(baseOperation, serverPeer, response, logger);
            return response;
        }

        /// <summary>
        /// Builds an error from a fresh ResponseInstance, with the HTTP error enum cast to short as
        /// the return code. It logs through the class's own Logger rather than the per-request
        /// logger. Only the operation code is passed in, so it fills both the code and name slots
        /// of the message.
        /// </summary>
        private IHttpOperationResponse ErrorResponse(byte operationCode, Enums.HttpErrorCode httpErrorCode, string message, string userId)
        {
            var response = ResponseInstance();

            var code = (short) httpErrorCode;
            response.SetResponse(message, code, Logger, operationCode);

            if (Logger.IsEnabled(LogLevel.Error))
            {
                Logger.LogError(
                    @"[{0}] '{1}': userId={2}, code={3}|{4}, error=[{5}]",
                    operationCode,
                    operationCode,
                    userId,
                    code,
                    httpErrorCode,
                    message);
            }

            return response;
        }

        /// <summary>
        /// Response headers are built only when ReturnCode is 0 or 1. Any other code sets Headers
        /// to null, so those responses carry no headers.
        /// </summary>
        private static void UpdateHeaders(IBaseHttpOperation operation, IServerPeer serverPeer, IHttpOperationResponse operationResponse, ILogger logger)
        {
            if (operationResponse.ReturnCode == 0 || operationResponse.ReturnCode == 1)
            {
                operationResponse.Headers = GetResponseHeaders(operation, serverPeer, logger);
            }
            else
            {
                operationResponse.Headers = null;
            }
        }

        /// <summary>
        /// Returns null, not an empty dictionary, when the operation requires no response headers.
        /// Only the X header gets a value, from the peer's UpdateHeaderX. Other required names are
        /// skipped with a warning, so the result can be empty. If the required list named the X
        /// header twice, Dictionary.Add would throw on the second entry.
        /// </summary>
        private static Dictionary<string, string> GetResponseHeaders(IBaseHttpOperation operation, IServerPeer serverPeer, ILogger logger)
        {
            if (operation.RequiredResponseHeaders.Count == 0) { return null; }

            var headers = new Dictionary<string, string>(operation.RequiredResponseHeaders.Count);
            foreach (var responseHeader in operation.RequiredResponseHeaders)
            {
                if (responseHeader == Constants.HeaderX)
                {
                    headers.Add(Constants.HeaderX, serverPeer.UpdateHeaderX());
                    continue;
                }

                if (logger.IsEnabled(LogLevel.Warning))
                {
                    logger.LogWarning("[{0}] '{1}' Header '{2}' not set", operation.Code, operation.CodeName, responseHeader);
                }
            }
            return headers;
        }
    }
}
