/*
 * Drives EchoServer end to end: it finds an operation by code, validates the request headers
 * against the peer, calls the shared Handlers and fills the return code, debug message and X
 * header. The tests cover a good request, refused headers, an unknown code, an operation without a
 * required response header, and when cancellation is checked.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.RequestAndResponse;
using Xunit;

namespace Sellerix.Protocol.Http.Tests
{
    public class ServerTests
    {
        private static readonly byte[] Body = Encoding.UTF8.GetBytes("{\"Text\":\"hello\"}");
        private readonly Peer _peer = new Peer();
        /// <summary>
        /// Fresh for each test, since xUnit creates a new instance per test; it counts handler
        /// calls and keeps the token it was handed.
        /// </summary>
        private readonly Handlers _handlers = new Handlers();

        [Fact]
        public async Task ServesRequestsAndRenewsX()
        {
            var server = new EchoServer(_handlers, new EchoOperation("X"));

            var response = server.OnRequest(1, Body, EchoOperation.ValidHeaders(_peer), _peer, NullLogger.Instance);
            // The second request on the same server is expected to renew X to x2.
            var asyncResponse = await server.OnRequestAsync(1, Body, EchoOperation.ValidHeaders(_peer), _peer, NullLogger.Instance, CancellationToken.None);

            Assert.Equal((1, (short)0, "x1"), (response.OperationCode, response.ReturnCode, response.Headers["X"]));
            Assert.Equal("HELLO", response.GetResponseFromParameters<EchoResponse>().Text);
            Assert.Equal(5, response.GetChangedFromParameters<EchoChanged>().Count);
            Assert.Equal("x2", asyncResponse.Headers["X"]);
            Assert.Equal("HELLO", asyncResponse.GetResponseFromParameters<EchoResponse>().Text);
        }

        [Theory]
        [MemberData(nameof(EchoOperation.HeaderCases), MemberType = typeof(EchoOperation))]
        public void ChecksRequiredRequestHeaders(string header, string value, bool accepted)
        {
            var server = new EchoServer(_handlers, new EchoOperation("X"));

            var response = server.OnRequest(1, Body, EchoOperation.HeadersFor(_peer, header, value), _peer, NullLogger.Instance);

            // Refused headers must stop the request before the handler runs, return
            // InvalidRequestHeaders with its debug message and leave Headers null, which the ?.
            // turns into a null X.
            Assert.Equal(accepted ? 1 : 0, _handlers.Calls);
            Assert.Equal(accepted ? (short)0 : (short)HttpErrorCode.InvalidRequestHeaders, response.ReturnCode);
            Assert.Equal(accepted ? null : "RequestHeaders validation failed", response.DebugMessage);
            Assert.Equal(accepted ? "x1" : null, response.Headers?["X"]);
        }

        [Fact]
        public void UnknownCodeIsRefusedWithoutHeaders()
        {
            var server = new EchoServer(_handlers, new EchoOperation("X"));

            var response = server.OnRequest(99, Body, EchoOperation.ValidHeaders(_peer), _peer, NullLogger.Instance);

            // An unknown code returns BadCode with the code in the message, no headers and no
            // handler call.
            Assert.Equal(((short)HttpErrorCode.BadCode, "Cannot find operation by code 99"), (response.ReturnCode, response.DebugMessage));
            Assert.Null(response.Headers);
            Assert.Equal(0, _handlers.Calls);
        }

        [Fact]
        public void NoRequiredResponseHeaderGivesNoHeaders()
        {
            // Built without a required response header name, so the response carries no headers
            // and the peer's X is expected to stay x0.
            var server = new EchoServer(_handlers, new EchoOperation());

            var response = server.OnRequest(1, Body, EchoOperation.ValidHeaders(_peer), _peer, NullLogger.Instance);

            Assert.Equal(0, response.ReturnCode);
            Assert.Null(response.Headers);
            Assert.Equal("x0", _peer.X);
        }

        [Fact]
        public async Task CancellationIsCheckedFirstThenHandedToTheHandler()
        {
            var server = new EchoServer(_handlers, new EchoOperation("X"));
            using var source = new CancellationTokenSource();
            var token = source.Token;

            // The first call hands the live token to the handler; after cancelling, even the
            // unknown code 99 throws OperationCanceledException instead of returning BadCode, so
            // the token is checked before the operation lookup.
            await server.OnRequestAsync(1, Body, EchoOperation.ValidHeaders(_peer), _peer, NullLogger.Instance, token);
            source.Cancel();

            Assert.Equal(token, _handlers.Token);
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
                server.OnRequestAsync(99, Body, EchoOperation.ValidHeaders(_peer), _peer, NullLogger.Instance, token));
        }
    }
}
