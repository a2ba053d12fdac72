using System;

namespace Sellerix.Protocol.Http.Helpers
{
    /// <summary>
    /// Header names and values shared by request signing and validation; a changed value must match
    /// on every peer or signed requests stop verifying.
    /// </summary>
    public static class Constants
    {
        public const string HeaderContentType = "Content-Type";

        public const string HeaderAcceptEncoding = "Accept-Encoding";
        /// <summary>
        /// Value for the Content-Type header, not a header name.
        /// </summary>
        public const string ContentType = "application/json";

        public const string HeaderContentEncoding = "Content-Encoding";
        public const string ContentEncodingGzip = "gzip";

        public const string HeaderAuth = "Authorization";
        /// <summary>
        /// Custom request headers checked per request by the server peer against app id, version
        /// and key.
        /// </summary>
        public const string HeaderX_APP_ID = "X-APP-ID";
        public const string HeaderX_APP_V = "X-APP-V";
        public const string HeaderX_APP_KEY = "X-APP-KEY";

        public const string HeaderAcceptLanguage = "Accept-Language";

        public const string HeaderX_APP_PLATFORM = "X-APP-PLATFORM";
        /// <summary>
        /// Header whose value IServerPeer checks and renews through IsValidHeaderX and
        /// UpdateHeaderX.
        /// </summary>
        public const string HeaderX = "X";

        public const string HeaderWWW_Authenticate = "WWW-Authenticate";
        /// <summary>
        /// Written with underscores, unlike the hyphenated X- headers above, so lookups must use
        /// this exact spelling.
        /// </summary>
        public const string HeaderX_STATUS = "X_STATUS";
        public const string HeaderX_BODY = "X_BODY";

        #region AWS/PVEA Signing

        /// <summary>
        /// Custom string for authorization header header
        /// </summary>
        public const string HeaderAuthorizationApp = "AuthorizationApp";

        /// <summary>
        /// Custom string for date header when the headers are signed.
        /// </summary>
        public const string HeaderDate = "x-pva-date";


        /// <summary>
        /// Despite its name this holds the short header name only.
        /// </summary>
        public const string HeaderContentSHA256 = "x-pva";

        /// <summary>
        /// The Signing Method and hashing algorithm
        /// </summary>
        public const string Algorithm = "PVA4-HMAC-SHA256";

        /// <summary>
        /// HTTP Header name for the host we sign the request to.
        /// </summary>
        public const string HeaderHost = "host";

        /// <summary>
        /// HTTP Header name we include the signed headers
        /// </summary>
        public static readonly string SignedHeaders = $"{HeaderContentType};{HeaderHost};{HeaderDate}";

        #endregion

        #region voip

        /// <summary>
        /// Keys into the operation parameter map; each must stay distinct from the other so the
        /// changed-properties DTO and the response do not overwrite each other.
        /// </summary>
        public const byte ChangedPropertiesDTOParamKey = 0;
        public const byte ResponseParamKey = 1;

        #endregion


    }
}
