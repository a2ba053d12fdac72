using Microsoft.Extensions.Logging;

namespace Sellerix.Protocol.RequestAndResponse
{
    public static class OperationResponseExtensions
    {
        /// <summary>
        /// Fills the code, return code and message of a response and logs them at debug level.
        /// </summary>
        public static void SetResponse(this IOperationResponse response, string debugMessage, short returnCode, ILogger logger, byte operationCode)
        {
            response.OperationCode = operationCode;
            response.ReturnCode = returnCode;
            response.DebugMessage = debugMessage;

            if (logger.IsEnabled(LogLevel.Debug))
            {
                logger.LogDebug("[{0}] Response: code={1}, message='{2}'", operationCode, returnCode, debugMessage);
            }
        }
    }
}
