/*
 * Adds HTTP handling to the base operation: it checks request headers, deserializes raw or base64
 * bodies, and attaches response headers. Each entry point turns its input into a TRequest and runs
 * the base class request handling. It then calls UpdateHeaders, which fills the response headers
 * only when the return code is 0 or 1. The header-name lists and the canonical URL are built from
 * abstract members on first read and then kept for the life of the instance. IsValidHeaders stands
 * apart from this path and checks a request's headers against the peer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.Logger;
using Sellerix.Protocol.CustomOperations;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.Helpers;
using Sellerix.Protocol.Http.Interfaces;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.Http.Security;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Operations
{
    /// <summary>
    /// PVA4
    /// </summary>
    public abstract class BaseHttpOperation<TRequest, TResponse, TCodeType, TErrorType, TSession, TR1> :
        BaseOperation<TRequest, TResponse, TCodeType, TErrorType, TR1>, IBaseHttpOperation
        where TRequest : BaseHttpRequest
        where TResponse : BaseHttpResponse
        where TSession : ISessionPersistence
        where TCodeType : struct
        where TErrorType : struct
        where TR1 : IBaseDTO
    {
        public abstract HttpMethodType HttpMethod { get; }
        protected abstract string ControllerName { get; }
        protected abstract string RouteName { get; }
        public abstract bool IsConcurred { get; }
        public abstract bool IsAsync { get; }
        /// <summary>
        /// Names of the headers that IsValidHeaders demands on incoming requests; an empty sequence
        /// means no header is checked.
        /// </summary>
        protected abstract IEnumerable<string> RequiredRequestHeadersEnumerable { get; }
        /// <summary>
        /// Names of the headers that GetResponseHeaders tries to put on successful responses; an
        /// empty sequence leaves Headers null.
        /// </summary>
        protected abstract IEnumerable<string> RequiredResponseHeadersEnumerable { get; }

        private IList<string> _requiredRequestHeaders;
        /// <summary>
        /// The list is copied from the enumerable on first access and reused after that, so the
        /// enumerable is read only once per instance.
        /// </summary>
        public IList<string> RequiredRequestHeaders => _requiredRequestHeaders ??= new List<string>(RequiredRequestHeadersEnumerable);

        private IList<string> _requiredResponseHeaders;
        public IList<string> RequiredResponseHeaders => _requiredResponseHeaders ??= new List<string>(RequiredResponseHeadersEnumerable);

        private string _canonicalUrl;
        /// <summary>
        /// Joins controller and route with a slash and caches the result, for example
        /// ControllerName "shop" and RouteName "buy" give "shop/buy".
        /// </summary>
        public string GetCanonicalUrl => _canonicalUrl ??= $"{ControllerName}/{RouteName}";

        private string GenerateAuthorizationHeader(string canonicalUri, DateTime date, string canonicalHeaders, string hashedRequestPayload, IConfigurationsPersistence configurations)
        {
            return PVA4.GetSignature(date, HttpMethod.ToString(), canonicalUri, canonicalHeaders, Constants.SignedHeaders, hashedRequestPayload, Constants.Algorithm, "api", configurations.AppVersion, configurations.AppKey);
        }

        /// <summary>
        /// Hook for subclasses; the default does nothing.
        /// </summary>
        protected virtual void OnResponseInner(TResponse response, TSession sessionPersistence)
        {
        }

        protected virtual void OnResponseHeadersInner(Dictionary<string, string> headers, TSession sessionPersistence)
        {
        }

        /// <summary>
        /// Walks RequiredRequestHeaders in order and stops with false at the first header that is
        /// missing, empty or rejected by the peer. An empty list returns true.
        /// </summary>
        public bool IsValidHeaders(IDictionary<string, string> headers, IServerPeer serverPeer)
        {
            foreach (string requiredHeader in RequiredRequestHeaders)
            {
                if (!headers.TryGetValue(requiredHeader, out string value))
                {
                    InternalLog.Log.ByLevel(LogLevel.Error, "[{0}] '{1}' Header '{2}' required", Code, CodeName, requiredHeader);
                    return false;
                }

                if (string.IsNullOrEmpty(value))
                {
                    InternalLog.Log.ByLevel(LogLevel.Error, "[{0}] '{1}' Header '{2}' is null or empty", Code, CodeName, requiredHeader);
                    return false;
                }

                // Only three header names have a peer check; each value is judged by the matching
                // IServerPeer validator.
                switch (requiredHeader)
                {
                    case Constants.HeaderX:
                        if (!serverPeer.IsValidHeaderX(value))
                        {
                            InternalLog.Log.ByLevel(LogLevel.Error, "[{0}] '{1}' Header '{2}' is not valid with value '{3}'", Code, CodeName, requiredHeader, value);
                            return false;
                        }

                        break;
                    case Constants.HeaderX_APP_ID:
                        if (!serverPeer.IsValidAppId(value))
                        {
                            InternalLog.Log.ByLevel(LogLevel.Error, "[{0}] '{1}' Header '{2}' is not valid with value '{3}'", Code, CodeName, requiredHeader, value);
                            return false;
                        }

                        break;
                    case Constants.HeaderX_APP_V:
                        if (!serverPeer.IsValidVersion(value))
                        {
                            InternalLog.Log.ByLevel(LogLevel.Error, "[{0}] '{1}' Header '{2}' is not valid with value '{3}'", Code, CodeName, requiredHeader, value);
                            return false;
                        }

                        break;
                    // A required header with no specific check is logged at Error level but still
                    // passes, so the loop goes on.
                    default:
                        InternalLog.Log.ByLevel(LogLevel.Error, "[{0}] '{1}' Header '{2}' with value '{3}', not checked'", Code, CodeName, requiredHeader, value);
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Supplies a CustomHttpOperationResponse, which implements IHttpOperationResponse and so
        /// carries ReturnCode and Headers.
        /// </summary>
        protected override IOperationResponse ResponseInstance()
        {
            return new CustomHttpOperationResponse();
        }

        #region OperationRequest

        public IHttpOperationResponse OnOperationRequest(byte[] bytes, IServerPeer peer)
        {
            // The guard skips the base64 encoding of the whole body when debug logging is off.
            if (InternalLog.Log.ShouldLog(LogLevel.Debug))
            {
                InternalLog.Log.ByLevel(LogLevel.Debug, "[{0}] '{1}' Request: peer={2}, base64='{3}', length={4}", Code, CodeName, peer.Id, Convert.ToBase64String(bytes), bytes.Length);
            }

            // A null result from deserialization becomes an InvalidOperationException, so callers
            // never get a null request.
            var request = Serializer.Deserialize<TRequest>(bytes) ?? throw new InvalidOperationException($"Failed to deserialize requestof type {typeof(TRequest)}");
            return OnOperationRequest(request, peer);
        }

        public IHttpOperationResponse OnOperationRequest(object request, IServerPeer serverPeer)
        {
            // A request of any other type throws InvalidCastException here.
            return OnOperationRequest((TRequest)request, serverPeer);
        }

        public IHttpOperationResponse OnOperationRequest(TRequest request, IServerPeer serverPeer)
        {
            // The base pipeline builds the response first; headers are attached only afterwards,
            // because they depend on its ReturnCode.
            var operationResponse = (IHttpOperationResponse)base.OnOperationRequest(request, serverPeer);
            UpdateHeaders(serverPeer, operationResponse);

            return operationResponse;
        }

        #endregion

        #region OperationAsyncRequest

        public Task<IHttpOperationResponse> OnOperationRequestAsync(string base64, IServerPeer peer)
        {
            // A null string is treated as empty, which decodes to zero bytes. Input that is not
            // valid base64 makes Convert.FromBase64String throw FormatException.
            base64 = base64 ?? string.Empty;
            var bytes = Convert.FromBase64String(base64);
            if (InternalLog.Log.ShouldLog(LogLevel.Debug))
            {
                InternalLog.Log.ByLevel(LogLevel.Debug, "[{0}] '{1}' Request: peer={2}, base64='{3}', length={4}", Code, CodeName, peer.Id, base64, bytes.Length);
            }

            var request = Serializer.Deserialize<TRequest>(bytes) ?? throw new InvalidOperationException($"Failed to deserialize requestof type {typeof(TRequest)}");
            // The headers are added by OnOperationAsyncRequest, so this overload does not call
            // UpdateHeaders itself.
            return OnOperationAsyncRequest(request, peer);
        }

        public async Task<IHttpOperationResponse> OnOperationRequestAsync(string base64, IServerPeer peer, CancellationToken cancellationToken)
        {
            base64 = base64 ?? string.Empty;
            var bytes = Convert.FromBase64String(base64);
            if (InternalLog.Log.ShouldLog(LogLevel.Debug))
            {
                InternalLog.Log.ByLevel(LogLevel.Debug, "[{0}] '{1}' Request: peer={2}, base64='{3}', length={4}", Code, CodeName, peer.Id, base64, bytes.Length);
            }

            var request = Serializer.Deserialize<TRequest>(bytes) ?? throw new InvalidOperationException($"Failed to deserialize requestof type {typeof(TRequest)}");
            // The token goes to the base async handler, and this overload then sets the headers
            // itself.
            IHttpOperationResponse operationResponse = (IHttpOperationResponse)await OnOperationRequestAsync(request, peer, cancellationToken);
            UpdateHeaders(peer, operationResponse);

            return operationResponse;
        }

        public Task<IHttpOperationResponse> OnOperationAsyncRequest(object request, IServerPeer serverPeer)
        {
            return OnOperationAsyncRequest((TRequest)request, serverPeer);
        }

        public async Task<IHttpOperationResponse> OnOperationAsyncRequest(TRequest request, IServerPeer serverPeer)
        {
            IHttpOperationResponse operationResponse = (IHttpOperationResponse)await OnOperationRequestAsync(request, serverPeer);
            UpdateHeaders(serverPeer, operationResponse);

            return operationResponse;
        }

        #endregion

        private void UpdateHeaders(IServerPeer serverPeer, IHttpOperationResponse operationResponse)
        {
            // Only ReturnCode 0 or 1 gets headers, so serverPeer.UpdateHeaderX is called only for
            // those codes. Any other code clears Headers to null.
            if (operationResponse.ReturnCode == 0 || operationResponse.ReturnCode == 1)
            {
                operationResponse.Headers = GetResponseHeaders(serverPeer);
            }
            else
            {
                operationResponse.Headers = null;
            }
        }

        private Dictionary<string, string> GetResponseHeaders(IServerPeer serverPeer)
        {
            // Returning null here leaves the response with no Headers when nothing is required.
            if (RequiredResponseHeaders.Count == 0)
            {
                return null;
            }

            var headers = new Dictionary<string, string>(RequiredResponseHeaders.Count);
            foreach (var requiredHeader in RequiredResponseHeaders)
            {
                switch (requiredHeader)
                {
                    case Constants.HeaderX:
                        // The value comes from serverPeer.UpdateHeaderX at response time. A name
                        // listed twice would make Dictionary.Add throw ArgumentException.
                        headers.Add(Constants.HeaderX, serverPeer.UpdateHeaderX());
                        break;
                    default:
                        // Any other required name is logged and left out, so the dictionary can
                        // hold fewer entries than RequiredResponseHeaders.
                        InternalLog.Log.ByLevel(LogLevel.Error, "[{0}] '{1}' Header '{2}' not set", Code, CodeName, requiredHeader);
                        break;
                }
            }

            return headers;
        }
    }
}
