/*
 * Shared test doubles for the HTTP protocol tests. An echo operation and server upper-case the
 * request text and report its length as the changed count. A peer checks headers against fixed
 * values and a rolling X. Handlers record their calls and the cancellation token they receive. An
 * event is registered for EchoResponse, and a log sink records lines for the levels it is given.
 * ValidHeaders and HeadersFor build request header sets that start valid and change one header per
 * case.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Sellerix.Logger;
using Sellerix.Protocol.CustomOperations;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.Events;
using Sellerix.Protocol.Http.Interfaces;
using Sellerix.Protocol.Http.Operations;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.Http.Server;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Protocol.Server;
using Sellerix.Protocol.Types;
using Sellerix.Types.Interfaces;
using Xunit;
using IServerPeer = Sellerix.Protocol.Http.Server.IServerPeer;

// InternalLog holds one sink for the whole library, so tests must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sellerix.Protocol.Http.Tests
{
    /// <summary>
    /// Echo (1) is the operation code and Echoed (2) the event code the event tests expect.
    /// </summary>
    public enum Codes : byte { Echo = 1, Echoed = 2 }

    public class EchoRequest : BaseHttpRequest { public string Text { get; set; } }

    public class EchoResponse : BaseHttpResponse { public string Text { get; set; } }

    /// <summary>
    /// A subtype that is never registered; it shows that event lookup does not fall back to a base
    /// type.
    /// </summary>
    public class LoudResponse : EchoResponse { }

    public class EchoChanged : IBaseDTO { public int Count { get; set; } }

    public class EchoOperation : BaseHttpOperation<EchoRequest, EchoResponse, Codes, HttpErrorCode, ISessionPersistence, EchoChanged>
    {
        /// <summary>
        /// All four headers are required of every request.
        /// </summary>
        public static readonly string[] AllRequestHeaders = { "X", "X-APP-ID", "X-APP-V", "X-APP-PLATFORM" };
        private readonly string[] _responseHeaders;

        /// <summary>
        /// The response headers are set per instance; with no arguments, no response header is
        /// required.
        /// </summary>
        public EchoOperation(params string[] responseHeaders)
        {
            _responseHeaders = responseHeaders;
            // For Text "hi", the response text is "HI" and Count is 2, the length of the input.
            RequestHandler = (EchoRequest request, IPeer peer, out EchoChanged changed) =>
            {
                changed = new EchoChanged { Count = request.Text.Length };
                return new EchoResponse { Text = request.Text.ToUpperInvariant() };
            };
            // The async handler returns only the response and reports no changed DTO.
            RequestAsyncHandler = (request, peer) => Task.FromResult(new EchoResponse { Text = request.Text.ToUpperInvariant() });
        }

        public override Codes OperationCode => Codes.Echo;
        public override HttpMethodType HttpMethod => HttpMethodType.Post;
        protected override string ControllerName => "echo";
        protected override string RouteName => "say";
        public override bool IsConcurred => false;
        public override bool IsAsync => true;
        protected override IEnumerable<string> RequiredRequestHeadersEnumerable => AllRequestHeaders;
        protected override IEnumerable<string> RequiredResponseHeadersEnumerable => _responseHeaders;

        /// <summary>
        /// Matches Peer's checks: the peer's current X, app id "app-1" and version "1.0"; any
        /// platform value is accepted.
        /// </summary>
        public static Dictionary<string, string> ValidHeaders(Peer peer) => new Dictionary<string, string>
        {
            ["X"] = peer.X, ["X-APP-ID"] = "app-1", ["X-APP-V"] = "1.0", ["X-APP-PLATFORM"] = "ios"
        };

        /// <summary>
        /// The header rules shared by the server and the operation: which header is changed (null
        /// value removes it) and whether the request is still accepted.
        /// </summary>
        public static IEnumerable<object[]> HeaderCases => new[]
        {
            new object[] { null, null, true },
            new object[] { "X", null, false },
            new object[] { "X", "", false },
            new object[] { "X", "stale", false },
            new object[] { "X-APP-ID", "app-2", false },
            new object[] { "X-APP-V", "2.0", false },
            new object[] { "X-APP-PLATFORM", null, false },
            new object[] { "X-APP-PLATFORM", "anything", true },
        };

        /// <summary>
        /// Starts from a valid set and changes at most one header.
        /// </summary>
        public static Dictionary<string, string> HeadersFor(Peer peer, string header, string value)
        {
            var headers = ValidHeaders(peer);
            // A null header leaves the set unchanged, and a header with a null value is removed;
            // otherwise the value replaces the old one, so ("X", "") keeps X with an empty value.
            if (header != null && value == null) { headers.Remove(header); }
            else if (header != null) { headers[header] = value; }
            return headers;
        }
    }

    public class EchoOperations : HttpOperations
    {
        public EchoOperations(IBaseHttpOperation operation) { Add(operation); }
    }

    public class Peer : IServerPeer
    {
        private int _issued;
        /// <summary>
        /// Starts at "x0"; each UpdateHeaderX call moves it on.
        /// </summary>
        public string X { get; private set; } = "x0";
        public string Id => "peer-1";
        public bool IsValidHeaderX(string value) => value == X;
        public bool IsValidAppId(string value) => value == "app-1";
        public bool IsValidVersion(string value) => value == "1.0";
        /// <summary>
        /// Pre-increment, so the first call gives "x1" and the second "x2"; the old value then
        /// fails IsValidHeaderX.
        /// </summary>
        public string UpdateHeaderX() => X = "x" + ++_issued;
    }

    public class Handlers : IOperationHandlers<EchoChanged>
    {
        /// <summary>
        /// Counts sync calls, including those made through the async method, which delegates to the
        /// sync one.
        /// </summary>
        public int Calls;
        public CancellationToken Token;

        public IBaseResponse OnOperationRequest(IBaseOperation operation, IBaseRequest request, IPeer peer, out EchoChanged changed)
        {
            Calls++;
            changed = new EchoChanged { Count = ((EchoRequest)request).Text.Length };
            return new EchoResponse { Text = ((EchoRequest)request).Text.ToUpperInvariant() };
        }

        public Task<(IBaseResponse, EchoChanged)> OnOperationRequestAsync(IBaseOperation operation, IBaseRequest request, IPeer peer, CancellationToken cancellationToken)
        {
            // Keeps the token so tests can check which one the server passed through.
            Token = cancellationToken;
            var response = OnOperationRequest(operation, request, peer, out var changed);
            return Task.FromResult((response, changed));
        }
    }

    public class EchoServer : HttpOperationServer<Codes, HttpErrorCode, EchoChanged, Peer, CustomHttpOperationResponse>
    {
        public EchoServer(IOperationHandlers<EchoChanged> handlers, IBaseHttpOperation operation)
            : base(new ProtocolSerializer(), handlers, new EchoOperations(operation), NullLogger<HttpOperationServer<Codes, HttpErrorCode, EchoChanged, Peer, CustomHttpOperationResponse>>.Instance)
        {
        }

        protected override CustomHttpOperationResponse ResponseInstance() => new CustomHttpOperationResponse();
    }

    public class EchoedEvent : BaseHttpEvent<EchoResponse, Codes, EchoChanged>
    {
        public override Codes EventCode => Codes.Echoed;
        public override bool TrackMissedEvent => true;
    }

    public class EchoEvents : BaseHttpEvents
    {
        public EchoEvents() { Add(typeof(EchoResponse), new EchoedEvent()); }
    }

    public class RecordingLog : ILog
    {
        private readonly LogLevel[] _enabled;
        public readonly List<string> Lines = new List<string>();

        public RecordingLog(params LogLevel[] enabled) { _enabled = enabled; }

        /// <summary>
        /// A level is enabled only if it was passed to the constructor, so a log created with no
        /// levels records nothing.
        /// </summary>
        public bool IsEnabled(LogLevel level) => System.Array.IndexOf(_enabled, level) >= 0;
        /// <summary>
        /// Each line is stored as the level name, a space and the message, for example "Debug
        /// text".
        /// </summary>
        public void Log(LogLevel level, string message) => Lines.Add(level + " " + message);
    }
}
