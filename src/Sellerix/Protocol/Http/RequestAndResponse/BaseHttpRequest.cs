/*
 * Base for HTTP request payloads. IsValid is always true and GetErrorMessage always returns null,
 * so every request passes this check.
 */
using Sellerix.Protocol.Http.Attributes;
using Sellerix.Protocol.RequestAndResponse;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    [Preserve]
    public abstract class BaseHttpRequest : IBaseRequest
    {
        protected BaseHttpRequest()
        {
            
        }

        public bool IsValid => true;
        public string GetErrorMessage()
        {
            return null;
        }
    }
}
