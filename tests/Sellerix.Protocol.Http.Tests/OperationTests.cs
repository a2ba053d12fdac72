/*
 * Runs an echo operation directly, without a server: the same body goes in as raw bytes, as base64
 * text and as a request object, and each response is checked for codes, the X header, the
 * upper-cased text and the changed DTO. Other tests install a RecordingLog through InternalLog to
 * see which header refusals and debug lines reach the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.Logger;
using Sellerix.Protocol.Http.RequestAndResponse;
using Xunit;

namespace Sellerix.Protocol.Http.Tests
{
    public class OperationTests : IDisposable
    {
        private static readonly byte[] Body = Encoding.UTF8.GetBytes("{\"Text\":\"hello\"}");
        private readonly Peer _peer = new Peer();
        private readonly EchoOperation _operation = new EchoOperation("X");

        /// <summary>
        /// xUnit builds and disposes a new instance for each test, so this replaces any
        /// RecordingLog a test installed before the next test runs.
        /// </summary>
        public void Dispose()
        {
            InternalLog.Init(null);
        }

        [Fact]
        public void RunsFromBytes()
        {
            var response = _operation.OnOperationRequest(Body, _peer);

            Assert.Equal((1, (short)0, "x1"), (response.OperationCode, response.ReturnCode, response.Headers["X"]));
            Assert.Equal("HELLO", response.GetResponseFromParameters<EchoResponse>().Text);
            Assert.Equal(5, response.GetChangedFromParameters<EchoChanged>().Count);
        }

        [Fact]
        public async Task RunsAsyncFromBase64AndFromObject()
        {
            var base64 = Convert.ToBase64String(Body);

            // All three calls share one operation, and X is expected to advance x1, x2, x3 in call
            // order, so reordering these awaits changes the expected values.
            var responses = new List<IHttpOperationResponse>
            {
                await _operation.OnOperationRequestAsync(base64, _peer),
                await _operation.OnOperationRequestAsync(base64, _peer, CancellationToken.None),
                await _operation.OnOperationAsyncRequest(new EchoRequest { Text = "hello" }, _peer),
            };

            Assert.Equal(new[] { "x1", "x2", "x3" }, responses.Select(r => r.Headers["X"]));
            Assert.All(responses, r => Assert.Equal("HELLO", r.GetResponseFromParameters<EchoResponse>().Text));
        }

        [Fact]
        public async Task RefusesBodiesThatGiveNoRequest()
        {
            // The JSON literal null yields no request object and a null base64 string gives no
            // body, both refused with InvalidOperationException; malformed base64 is expected to
            // raise FormatException instead.
            Assert.Throws<InvalidOperationException>(() => _operation.OnOperationRequest(Encoding.UTF8.GetBytes("null"), _peer));
            await Assert.ThrowsAsync<InvalidOperationException>(() => _operation.OnOperationRequestAsync(null, _peer));
            await Assert.ThrowsAsync<FormatException>(() => _operation.OnOperationRequestAsync("not base64!", _peer, CancellationToken.None));
            // An already cancelled token must fail the call even with a valid body; ThrowsAnyAsync
            // also accepts derived types such as TaskCanceledException.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
                _operation.OnOperationRequestAsync(Convert.ToBase64String(Body), _peer, new CancellationToken(true)));
        }

        [Theory]
        [MemberData(nameof(EchoOperation.HeaderCases), MemberType = typeof(EchoOperation))]
        public void ChecksHeadersAndLogsRefusalsAsErrors(string header, string value, bool accepted)
        {
            var log = new RecordingLog(LogLevel.Error);
            InternalLog.Init(log);

            Assert.Equal(accepted, _operation.IsValidHeaders(EchoOperation.HeadersFor(_peer, header, value), _peer));
            // Lines containing 'not checked' are excluded, so notes about skipped headers do not
            // count as refusals.
            Assert.Equal(!accepted, log.Lines.Any(line => line.StartsWith("Error [1] 'Echo' Header") && !line.Contains("not checked")));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DebugLinesReachTheSinkOnlyWhenEnabled(bool debugEnabled)
        {
            var log = debugEnabled ? new RecordingLog(LogLevel.Debug) : new RecordingLog(LogLevel.Error);
            InternalLog.Init(log);

            _operation.OnOperationRequest(Body, _peer);

            // At Error level the debug request line is filtered out; at Debug level exactly one
            // line appears, with the peer, the Body as base64 and its byte length.
            Assert.Equal(debugEnabled ? new[] { "Debug [1] 'Echo' Request: peer=peer-1, base64='eyJUZXh0IjoiaGVsbG8ifQ==', length=16" } : new string[0], log.Lines);
        }
    }
}
