// The caller's part of the library: one operation served and run directly, one event, a peer,
// handlers, a log sink and a configuration, printing what the library returns for each job.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Sellerix.Extensions;
using Sellerix.Logger;
using Sellerix.Protocol.CustomOperations;
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.Events;
using Sellerix.Protocol.Http.Helpers;
using Sellerix.Protocol.Http.Interfaces;
using Sellerix.Protocol.Http.Operations;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.Http.Security;
using Sellerix.Protocol.Http.Server;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Protocol.Server;
using Sellerix.Protocol.Types;
using Sellerix.Protocol.Types.Interfaces;
using Sellerix.Types.Interfaces;
using HttpInternalLog = Sellerix.Protocol.Http.InternalLog;
using IServerPeer = Sellerix.Protocol.Http.Server.IServerPeer;

// ConsoleLog is the sink given to the HTTP library's internal log; it reports every level as
// enabled and prints each line with a "library log" prefix.
HttpInternalLog.Init(new ConsoleLog());

// Both handlers point at Echo's static methods: the sync one returns the changed DTO through an
// out parameter, while the async one returns only the response.
var operation = new EchoOperation { RequestHandler = Echo.Run, RequestAsyncHandler = Echo.RunAsync };
var peer = new Peer();
// The server reaches the logic through the Echo instance as IOperationHandlers, and the direct
// calls below use the static delegates. Both paths end in Echo.Run, so they advance one shared
// counter.
var server = new EchoServer(new ProtocolSerializer(), new Echo(), new EchoOperations(operation));
// JSON whose Text member matches EchoRequest, the request type of the echo operation.
var body = Encoding.UTF8.GetBytes("{\"Text\":\"hello\"}");
IDictionary<string, string> Headers(string x) => new Dictionary<string, string> { ["X"] = x, ["X-APP-ID"] = "app-1" };
// Missing parts print as "-", and a response without headers prints X as "none".
void Print(string job, IHttpOperationResponse r) => Console.WriteLine(
    $"{job}: code={r.OperationCode} return={r.ReturnCode} message={r.DebugMessage ?? "-"} " +
    $"X={(r.Headers == null ? "none" : r.Headers["X"])} response={r.GetResponseFromParameters<EchoResponse>()?.Text ?? "-"}");

var first = server.OnRequest(1, body, Headers("x0"), peer, NullLogger.Instance);
Print("OnRequest", first);
// The X header is copied from the first response, so this call sends whatever X value the server
// returned.
Print("OnRequestAsync", await server.OnRequestAsync(1, body, Headers(first.Headers["X"]), peer, NullLogger.Instance, CancellationToken.None));
// Sends the starting value "x0" again; Peer.IsValidHeaderX accepts only the value X holds at the
// time of the check.
Print("stale X", server.OnRequest(1, body, Headers("x0"), peer, NullLogger.Instance));
// EchoOperations holds only the echo operation, whose code is 1, so code 99 matches no registered
// operation.
Print("unknown code", server.OnRequest(99, body, Headers(peer.X), peer, NullLogger.Instance));

// These calls bypass the server and run the operation's own handlers.
Print("direct from bytes", operation.OnOperationRequest(body, peer));
Print("direct from base64", await operation.OnOperationRequestAsync(Convert.ToBase64String(body), peer));
Console.WriteLine("IsValidHeaders with a stale X: " + operation.IsValidHeaders(Headers("x0"), peer));

// The cast holds because EchoServer's ResponseInstance creates CustomHttpOperationResponse
// objects.
var read = (CustomHttpOperationResponse)first;
Console.WriteLine($"read back: response={read.GetResponseFromParameters<EchoResponse>().Text} changed.Count={read.GetChangedFromParameters<EchoChanged>().Count}");

var events = new HttpEventServer<EchoChanged>(new ProtocolSerializer(), new EchoEvents(), NullLogger<HttpEventServer<EchoChanged>>.Instance);
// EchoResponse is the one type EchoEvents registers, mapped to EchoedEvent with event code 2 and
// TrackMissedEvent set.
var (eventBytes, track) = events.ProcessResponseWithTrackMissingEvent(new EchoResponse { Text = "HELLO" }, new EchoChanged { Count = 3 });
Console.WriteLine($"event: {Encoding.UTF8.GetString(eventBytes)} track={track}");

var configurations = new Configurations();
// Three canonical header lines, each written as "name:value" and ending in a newline; the date
// comes from PVA4.RequestDate for the current UTC time.
var canonicalHeaders = $"{Constants.HeaderContentType}:{Constants.ContentType}\n{Constants.HeaderHost}:localhost\n{Constants.HeaderDate}:{PVA4.RequestDate(DateTime.UtcNow)}\n";
// The body hash is turned into lower-case hex by ByteArrayExtensions.Hex before it goes into the
// signature.
Console.WriteLine("Authorization: " + PVA4.GenerateAuthorizationHeader(DateTime.UtcNow, "POST", operation.GetCanonicalUrl, canonicalHeaders, Constants.SignedHeaders,
    PVA4.Hash(body).Hex(), Constants.Algorithm, "api", configurations.AppVersion, configurations.AppKey, configurations.AppId));
Console.WriteLine("server URL: " + configurations.GetCurrentServerUrl());

/// <summary>
/// Echo (1) is the operation code and Echoed (2) the event code; both fit in one byte.
/// </summary>
enum Codes : byte { Echo = 1, Echoed = 2 }

class EchoRequest : BaseHttpRequest { public string Text { get; set; } }

class EchoResponse : BaseHttpResponse { public string Text { get; set; } }

class EchoChanged : IBaseDTO { public int Count { get; set; } }

/// <summary>
/// Requests must carry X and X-APP-ID, and responses must carry X.
/// </summary>
class EchoOperation : BaseHttpOperation<EchoRequest, EchoResponse, Codes, HttpErrorCode, ISessionPersistence, EchoChanged>
{
    public override Codes OperationCode => Codes.Echo;
    public override HttpMethodType HttpMethod => HttpMethodType.Post;
    protected override string ControllerName => "echo";
    protected override string RouteName => "say";
    public override bool IsConcurred => false;
    public override bool IsAsync => true;
    protected override IEnumerable<string> RequiredRequestHeadersEnumerable => new[] { Constants.HeaderX, Constants.HeaderX_APP_ID };
    protected override IEnumerable<string> RequiredResponseHeadersEnumerable => new[] { Constants.HeaderX };
}

class EchoOperations : HttpOperations
{
    public EchoOperations(IBaseHttpOperation operation) { Add(operation); }
}

/// <summary>The application's logic: upper-cases the text and counts the calls.</summary>
class Echo : IOperationHandlers<EchoChanged>
{
    /// <summary>
    /// Static, so every Echo instance and both static delegates share one counter.
    /// </summary>
    static int _count;

    public static EchoResponse Run(EchoRequest request, IPeer peer, out EchoChanged changed)
    {
        // Interlocked stops concurrent calls from getting the same count; the first call gets 1
        // and the second gets 2.
        changed = new EchoChanged { Count = Interlocked.Increment(ref _count) };
        // A request with no Text throws NullReferenceException here.
        return new EchoResponse { Text = request.Text.ToUpperInvariant() };
    }

    /// <summary>
    /// The changed DTO is discarded, but Run still advances the counter.
    /// </summary>
    public static Task<EchoResponse> RunAsync(EchoRequest request, IPeer peer) => Task.FromResult(Run(request, peer, out _));

    /// <summary>
    /// Any request that is not an EchoRequest throws InvalidCastException.
    /// </summary>
    public IBaseResponse OnOperationRequest(IBaseOperation operation, IBaseRequest request, IPeer peer, out EchoChanged changed) =>
        Run((EchoRequest)request, peer, out changed);

    /// <summary>
    /// Completes synchronously and ignores the token.
    /// </summary>
    public Task<(IBaseResponse, EchoChanged)> OnOperationRequestAsync(IBaseOperation operation, IBaseRequest request, IPeer peer, CancellationToken cancellationToken) =>
        Task.FromResult<(IBaseResponse, EchoChanged)>((Run((EchoRequest)request, peer, out var changed), changed));
}

/// <summary>Accepts one app id and the X value it last issued.</summary>
class Peer : IServerPeer
{
    int _issued;
    /// <summary>
    /// Starts at "x0"; UpdateHeaderX moves it to "x1", then "x2", and so on.
    /// </summary>
    public string X { get; private set; } = "x0";
    public string Id => "peer-1";
    /// <summary>
    /// Only the current X matches, so a value is rejected once UpdateHeaderX has replaced it.
    /// </summary>
    public bool IsValidHeaderX(string value) => value == X;
    public bool IsValidAppId(string value) => value == "app-1";
    public bool IsValidVersion(string value) => value == "1.0";
    public string UpdateHeaderX() => X = "x" + ++_issued;
}

class EchoServer : HttpOperationServer<Codes, HttpErrorCode, EchoChanged, Peer, CustomHttpOperationResponse>
{
    public EchoServer(IProtocolSerializer serializer, IOperationHandlers<EchoChanged> handlers, HttpOperations operations)
        : base(serializer, handlers, operations, NullLogger<HttpOperationServer<Codes, HttpErrorCode, EchoChanged, Peer, CustomHttpOperationResponse>>.Instance) { }

    /// <summary>
    /// Returns a new object for each response, so no two responses share parameters.
    /// </summary>
    protected override CustomHttpOperationResponse ResponseInstance() => new CustomHttpOperationResponse();
}

class EchoedEvent : BaseHttpEvent<EchoResponse, Codes, EchoChanged>
{
    public override Codes EventCode => Codes.Echoed;
    public override bool TrackMissedEvent => true;
}

class EchoEvents : BaseHttpEvents
{
    /// <summary>
    /// Only EchoResponse is mapped; no other response type has an event.
    /// </summary>
    public EchoEvents() { Add(typeof(EchoResponse), new EchoedEvent()); }
}

class ConsoleLog : ILog
{
    public bool IsEnabled(LogLevel level) => true;
    public void Log(LogLevel level, string message) => Console.WriteLine($"library log {level}: {message}");
}

class Configurations : IConfigurationsPersistence
{
    readonly Dictionary<string, string> _urls = new Dictionary<string, string> { ["dev"] = "http://localhost:5000/", ["prod"] = "https://api.example.com/" };
    public string AppId => "app-1";
    public string AppVersion => "1.0";
    public string AppKey => "secret-key";
    public string ContentEncoding => Constants.ContentEncodingGzip;
    public string ContentType => Constants.ContentType;
    public string Environment => "dev";
    /// <summary>
    /// Throws KeyNotFoundException for any environment other than the two keys in the table.
    /// </summary>
    public string GetServerUrl(string environment) => _urls[environment];
}
