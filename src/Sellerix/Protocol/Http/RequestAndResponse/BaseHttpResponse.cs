/*
 * Empty abstract base that makes HTTP response payloads count as IBaseResponse.
 */
using Sellerix.Protocol.Http.Attributes;
using Sellerix.Protocol.RequestAndResponse;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    [Preserve]
    public abstract class BaseHttpResponse : IBaseResponse
    {
        protected BaseHttpResponse()
        {
            
        }
    }
}
