/*
 * Covers smaller helpers: parameters stored on a CustomHttpOperationResponse and read back after a
 * Serializer round trip, which members reach the JSON, the PVA4 signing helpers checked against
 * fixed expected strings, and resolving the current server URL from a configuration stub.
 */
using System;
using System.Text;
using Sellerix.Protocol.Http.Helpers;
using Sellerix.Protocol.Http.Interfaces;
using Sellerix.Protocol.Http.RequestAndResponse;
using Sellerix.Protocol.Http.Security;
using Xunit;

namespace Sellerix.Protocol.Http.Tests
{
    public class ParameterTests
    {
        [Fact]
        public void ResponseAndChangedDtoAreReadBackAfterTheWire()
        {
            var response = new CustomHttpOperationResponse(1);
            response.SetParameters(new EchoResponse { Text = "HI" });
            response.AddToParameters(new EchoChanged { Count = 3 });

            // Serializing and deserializing shows both DTOs survive the wire under their own keys,
            // not just in memory.
            var read = Serializer.Deserialize<CustomHttpOperationResponse>(Serializer.Serialize(response));

            Assert.Equal("HI", read.GetResponseFromParameters<EchoResponse>().Text);
            Assert.Equal(3, read.GetChangedFromParameters<EchoChanged>().Count);
        }

        [Fact]
        public void AbsentKeyGivesNullAndAKeySetTwiceThrows()
        {
            var response = new CustomHttpOperationResponse(1, new EchoResponse { Text = "HI" });

            Assert.Null(response.GetChangedFromParameters<EchoChanged>());
            // The constructor already stored an EchoResponse, so setting one again under the same
            // key throws ArgumentException, while an absent changed DTO reads as null.
            Assert.Throws<ArgumentException>(() => response.SetBoxedParameters(new EchoResponse()));
        }

        [Fact]
        public void OnlyDataMembersAreSerialized()
        {
            var response = new CustomHttpOperationResponse(1) { Headers = new System.Collections.Generic.Dictionary<string, string> { ["X"] = "x1" } };
            var eventData = new CustomHttpEventData(2) { Headers = response.Headers };

            // Headers is set on both objects yet is missing from the JSON, so only data members
            // are written; event data also has no ReturnCode or DebugMessage.
            Assert.Equal("{\"OperationCode\":1,\"ReturnCode\":0,\"Parameters\":null,\"DebugMessage\":null}", Encoding.UTF8.GetString(Serializer.Serialize(response)));
            Assert.Equal("{\"OperationCode\":2,\"Parameters\":null}", Encoding.UTF8.GetString(Serializer.Serialize(eventData)));
        }
    }

    public class Pva4Tests
    {
        /// <summary>
        /// A fixed UTC instant keeps the dates inside the signature, and so every expected string,
        /// stable.
        /// </summary>
        private static readonly DateTime Date = new DateTime(2024, 1, 5, 9, 30, 0, DateTimeKind.Utc);
        private const string PayloadHash = "44136fa355b3678a1146ad16f7e8649e94fb4fc21fe77e8310c060f61caaff8a";

        [Fact]
        public void GeneratesAuthorizationHeader()
        {
            // The payload hash constant is checked as the hex of PVA4.Hash over the body "{}"
            // before it is used to sign.
            Assert.Equal(PayloadHash, Sellerix.Extensions.ByteArrayExtensions.Hex(PVA4.Hash(Encoding.UTF8.GetBytes("{}"))));
            // The header joins the algorithm, a credential scope of app id, date, service, version
            // and pva4_request, the signed header names and the signature.
            Assert.Equal("PVA4-HMAC-SHA256 Credential=app-1/20240105/api/1.0/pva4_request, SignedHeaders=host, " +
                         "Signature=523f0c20beda3424a5a44494375724cf414a31390c29b30ece8a702e7c87e735",
                PVA4.GenerateAuthorizationHeader(Date, "POST", "echo/say", "host:localhost\n", "host", PayloadHash, Constants.Algorithm, "api", "1.0", "secret", "app-1"));
        }

        [Fact]
        public void HelpersJoinTheirPartsBySingleNewlines()
        {
            // RequestDate gives a compact date, T, time and Z; the empty third canonical part
            // leaves two newlines in a row; the string to sign holds algorithm, request date,
            // scope and hash.
            Assert.Equal("20240105T093000Z", PVA4.RequestDate(Date));
            Assert.Equal("POST\nu\n\nh\ns\np", PVA4.CanonicalRequest("POST", "u", "", "h", "s", "p"));
            Assert.Equal("A\n20240105T093000Z\n20240105/api/1.0/pva4_request\nhash", PVA4.CreateStringToSign("A", Date, "api", "1.0", "hash"));
        }

        [Theory]
        [InlineData(-1)]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void SignatureChangesWithEachSignedInput(int changed)
        {
            // Each case alters one input: 0 the key, 1 the date by a day, 2 the service, 3 the
            // version, 4 the payload hash; -1 alters nothing and is the baseline.
            string Sign(int i) => PVA4.GetSignature(i == 1 ? Date.AddDays(1) : Date, "POST", "echo/say", "host:localhost\n", "host",
                i == 4 ? PayloadHash.Replace('4', '5') : PayloadHash, Constants.Algorithm, i == 2 ? "eu" : "api", i == 3 ? "2.0" : "1.0", i == 0 ? "other" : "secret");

            // A signature is 64 lowercase hex digits, the 32 bytes of an HMAC-SHA256, and must
            // differ from the baseline whenever any input changed.
            Assert.Matches("^[0-9a-f]{64}$", Sign(changed));
            Assert.Equal(changed == -1, Sign(changed) == Sign(-1));
        }
    }

    public class ConfigurationTests
    {
        private class Configurations : IConfigurationsPersistence
        {
            public string AppId => "app-1";
            public string AppVersion => "1.0";
            public string AppKey => "secret";
            public string ContentEncoding => Constants.ContentEncodingGzip;
            public string ContentType => Constants.ContentType;
            public string Environment => "prod";
            /// <summary>
            /// Only the exact environment "prod" maps to the production URL; any other value gets
            /// the local one.
            /// </summary>
            public string GetServerUrl(string environment) => environment == "prod" ? "https://api.example.com/" : "http://localhost:5000/";
        }

        [Fact]
        public void ResolvesTheCurrentServerUrl()
        {
            // Environment returns "prod", so the current URL is expected to be the production one
            // that GetServerUrl gives for it.
            Assert.Equal("https://api.example.com/", new Configurations().GetCurrentServerUrl());
        }
    }
}
