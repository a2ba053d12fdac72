/*
 * xUnit tests of turning an EchoResponse and an EchoChanged into event data. One path goes through
 * HttpEventServer's byte output, one through a BaseHttpEventServer subclass that returns the data
 * object, and one through the event's obsolete ProcessResponse overloads. Each path is checked for
 * the same event code, response text and changed count. One more test checks the error raised for
 * a response type that was never registered.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Sellerix.Protocol.Http.Events;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.Http.Server;
using Sellerix.Protocol.Types;
using Xunit;

namespace Sellerix.Protocol.Http.Tests
{
    public class EventTests
    {
        private readonly HttpEventServer<EchoChanged> _server =
            new HttpEventServer<EchoChanged>(new ProtocolSerializer(), new EchoEvents(), NullLogger<HttpEventServer<EchoChanged>>.Instance);

        /// <summary>
        /// Exposes the base event server with CustomHttpEventData as the data type, so the test can
        /// read the data object instead of bytes.
        /// </summary>
        private class TwinServer : BaseHttpEventServer<EchoChanged, CustomHttpEventData>
        {
            public TwinServer(ILogger<BaseHttpEventServer<EchoChanged, CustomHttpEventData>> logger)
                : base(new ProtocolSerializer(), new EchoEvents(), logger)
            {
            }
        }

        /// <summary>
        /// Expects event code 2, which is Codes.Echoed, along with the response and the changed DTO
        /// passed in.
        /// </summary>
        private static void AssertContent(CustomHttpEventData eventData)
        {
            Assert.Equal(2, eventData.OperationCode);
            Assert.Equal("HI", eventData.GetResponseFromParameters<EchoResponse>().Text);
            Assert.Equal(3, eventData.GetChangedFromParameters<EchoChanged>().Count);
        }

        [Fact]
        public void TurnsResponseIntoEventBytes()
        {
            var (bytes, track) = _server.ProcessResponseWithTrackMissingEvent(new EchoResponse { Text = "HI" }, new EchoChanged { Count = 3 });
            var (twinData, twinTrack) = new TwinServer(NullLogger<BaseHttpEventServer<EchoChanged, CustomHttpEventData>>.Instance)
                .ProcessResponse(new EchoResponse { Text = "HI" }, new EchoChanged { Count = 3 });

            // The bytes are read back with the protocol Serializer, so this also checks that they
            // round-trip as JSON.
            AssertContent(Serializer.Deserialize<CustomHttpEventData>(bytes));
            AssertContent(twinData);
            Assert.True(track && twinTrack);
            // Two calls with equal input must give equal bytes.
            Assert.Equal(bytes, _server.ProcessResponse(new EchoResponse { Text = "HI" }, new EchoChanged { Count = 3 }));
        }

        [Fact]
        public void UnregisteredResponseTypeThrows()
        {
            // LoudResponse derives from the registered EchoResponse and still fails, so the lookup
            // matches only the exact registered type.
            var error = Assert.Throws<Exception>(() => _server.ProcessResponse(new LoudResponse { Text = "HI" }, new EchoChanged()));

            Assert.Equal("EventToBytes - Cannot find event by dataContract <LoudResponse>.", error.Message);
        }

        [Fact]
        public void ObsoleteProcessResponseGivesTheSameContent()
        {
            var httpEvent = new EchoedEvent();
#pragma warning disable CS0618
            AssertContent((CustomHttpEventData)httpEvent.ProcessResponse(new EchoResponse { Text = "HI" }, new EchoChanged { Count = 3 }));
            AssertContent((CustomHttpEventData)((IBaseHttpEvent)httpEvent).ProcessResponse(new EchoResponse { Text = "HI" }, new EchoChanged { Count = 3 }));
#pragma warning restore CS0618
        }
    }
}
