using System;
using System.Security.Cryptography;
using Sellerix.Extensions;

namespace Sellerix.Protocol.Http.Security
{
    /// <summary>
    /// Version 4 of PV Authentication process.
    /// </summary>
    public static class PVA4
    {
        public static byte[] Hash(byte[] data)
        {
            using var sha256 = SHA256.Create();
            return sha256.ComputeHash(data);
        }

        /// <summary>
        /// Encodes the data as UTF-8 before hashing, so any change of encoding changes every
        /// signature.
        /// </summary>
        private static byte[] HmacSHA256(string data, byte[] key)
        {
            using var hmacsha256 = new HMACSHA256(key);
            return hmacsha256.ComputeHash(data.GetUTF8Bytes());
        }

        /// <summary>
        /// Each stage keys the next HMAC with the previous result, so the same secret gives a
        /// different key for each date, region and service; any change in order or prefix breaks
        /// agreement with the other side.
        /// </summary>
        public static byte[] GetSignatureKey(string key, string dateStamp, string regionName, string serviceName)
        {
            // The fixed "PVA4" prefix is part of the secret, so both sides must add it.
            var kSecret = ("PVA4" + key).GetUTF8Bytes();
            var kDate = HmacSHA256(dateStamp, kSecret);
            var kRegion = HmacSHA256(regionName, kDate);
            var kService = HmacSHA256(serviceName, kRegion);
            // The final stage always hashes the fixed text "pva4_request", which also ends the
            // credential scope.
            return HmacSHA256("pva4_request", kService);
        }

        /// <summary>
        /// Request Date
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static string RequestDate(DateTime date)
        {
            // The T and Z are escaped as literals, so a date gives a form like 20240105T093000Z.
            // The date is formatted as given and not converted to UTC first, so callers must pass
            // UTC.
            const string dateFormat = @"yyyyMMdd\THHmmss\Z";
            return date.ToString(dateFormat);
        }

        /// <summary>
        /// </summary>
        /// <param name="date"></param>
        /// <param name="awsRegion"></param>
        /// <param name="awsService"></param>
        /// <returns></returns>
        public static string CreateStringToSign(string algorithm, DateTime date, string awsRegion, string awsService, string hashedCanonicalRequest)
        {
            // The four parts are joined by single newlines with no trailing newline; the other
            // side must join them the same way.
            return string.Format("{0}{1}{2}{1}{3}{1}{4}", algorithm, '\n', RequestDate(date), CredentialScope(date, awsRegion, awsService), hashedCanonicalRequest);
        }

        /// <summary>
        /// The credential scope binds the resulting signature to a specific date, AWS region, and service.
        /// </summary>
        /// <param name="date"></param>
        /// <param name="awsRegion"></param>
        /// <param name="awsService"></param>
        /// <returns></returns>
        private static string CredentialScope(DateTime date, string awsRegion, string awsService)
        {
            // Uses only the day part of the date, so signatures made on the same day share one
            // scope.
            return string.Format("{0:yyyyMMdd}/{1}/{2}/pva4_request", date, awsRegion, awsService);
        }

        /// <summary>
        /// Step 1 is to define the verb (GET, POST, etc.)
        /// Step 2 is to define the canonical URI, canonical query string, canonical headers, hashed payload
        /// </summary>
        /// <param name="HTTPRequestMethod"></param>
        /// <param name="canonicalURI"></param>
        /// <param name="canonicalQueryString"></param>
        /// <param name="canonicalHeaders"></param>
        /// <param name="signedHeaders"></param>
        /// <param name="hashedRequestPayload"></param>
        /// <returns></returns>
        public static string CanonicalRequest(string HTTPRequestMethod, string canonicalURI, string canonicalQueryString, string canonicalHeaders, string signedHeaders, string hashedRequestPayload)
        {
            // Seven fields joined by newlines; an empty query string still leaves its blank line
            // in place.
            return string.Format("{0}{1}{2}{1}{3}{1}{4}{1}{5}{1}{6}", HTTPRequestMethod, '\n', canonicalURI, canonicalQueryString, canonicalHeaders, signedHeaders, hashedRequestPayload);
        }

        /// <summary>
        /// Step 3 is to define the authorization header
        /// </summary>
        /// <param name="date"></param>
        /// <param name="HTTPRequestMethod"></param>
        /// <param name="canonicalURI"></param>
        /// <param name="canonicalHeaders"></param>
        /// <param name="signedHeaders"></param>
        /// <param name="hashedRequestPayload"></param>
        /// <param name="algorithm"></param>
        /// <param name="awsRegion"></param>
        /// <param name="awsService"></param>
        /// <param name="apiSecretKey"></param>
        /// <param name="apiKey"></param>
        /// <returns></returns>
        public static string GenerateAuthorizationHeader(DateTime date, string HTTPRequestMethod, string canonicalURI, string canonicalHeaders, string signedHeaders,
                                        string hashedRequestPayload,
                                        string algorithm, string awsRegion, string awsService,
                                        string apiSecretKey, string apiKey)
        {
            // The header repeats the credential scope and signed headers so the receiver can
            // rebuild the same signing key and canonical request.
            var signature = GetSignature(date, HTTPRequestMethod, canonicalURI,
                                        canonicalHeaders, signedHeaders, hashedRequestPayload,
                                        algorithm, awsRegion, awsService, apiSecretKey);
            return algorithm + " " +
                "Credential=" + apiKey + "/" + CredentialScope(date, awsRegion, awsService) + ", " +
                "SignedHeaders=" + signedHeaders + ", " +
                "Signature=" + signature;
        }

        public static string GetSignature(DateTime date, string HTTPRequestMethod, string canonicalURI, string canonicalHeaders, string signedHeaders,
                                        string hashedRequestPayload,
                                        string algorithm, string awsRegion, string awsService,
                                        string apiSecretKey)
        {
            string canReqHashHex;
            {
                // The query string is always passed as empty here, so query parameters are never
                // part of the signature.
                var canonicalRequest = CanonicalRequest(HTTPRequestMethod, canonicalURI, "", canonicalHeaders, signedHeaders, hashedRequestPayload);
                var canonicalRequestHash = Hash(canonicalRequest.GetUTF8Bytes());
                // The canonical request hash goes into the string to sign as hex text, not raw
                // bytes.
                canReqHashHex = canonicalRequestHash.Hex();
            }

            // Step 2: Create a hash of the canonical request.
            // Step 3: Create a string to sign.
            var stringToSign = CreateStringToSign(algorithm, date, awsRegion, awsService, canReqHashHex);

            // Step 4: Calculate the signature.
            var signingKey = GetSignatureKey(apiSecretKey, date.ToString("yyyyMMdd"), awsRegion, awsService);
            // The signature is the hex of an HMAC-SHA256, so it is always 64 characters.
            return Signature(stringToSign, signingKey);
        }

        public static string Signature(string stringToSign, byte[] signingKey)
        {
            return HmacSHA256(stringToSign, signingKey).Hex();
        }
    }
}
