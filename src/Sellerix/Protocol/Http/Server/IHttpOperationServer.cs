/*
 * Contract for handling an HTTP operation given its one-byte code, raw body bytes, request headers
 * and peer. It runs synchronously, or asynchronously with cancellation, and yields an HTTP
 * operation response.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Sellerix.Protocol.Http.RequestAndResponse;

namespace Sellerix.Protocol.Http.Server
{
    public interface IHttpOperationServer<in TServerPeer>
    {
        IHttpOperationResponse OnRequest(byte operationCode, byte[] bytes, IDictionary<string, string> requestHeaders, TServerPeer serverPeer, ILogger logger);

        Task<IHttpOperationResponse> OnRequestAsync(byte operationCode, byte[] bytes, IDictionary<string, string> requestHeaders, TServerPeer serverPeer, ILogger logger, CancellationToken cancellationToken);
    }
}
