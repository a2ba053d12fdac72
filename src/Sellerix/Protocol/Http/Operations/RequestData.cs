/*
 * Holds a request body, its URL and its headers. The fields are readonly, but the array and the
 * dictionary can still be changed.
 */
using System.Collections.Generic;

namespace Sellerix.Protocol.Http.Operations
{
    public class RequestData
    {
        public readonly byte[] DataBytes;
        public readonly string Url;
        public readonly Dictionary<string, string> Headers;

        public RequestData(byte[] dataBytes, string url, Dictionary<string, string> headers)
        {
            DataBytes = dataBytes;
            Url = url;
            Headers = headers;
        }
    }
}
