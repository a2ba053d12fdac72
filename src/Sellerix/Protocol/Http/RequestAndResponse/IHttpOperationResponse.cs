using Sellerix.Protocol.RequestAndResponse;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    /// <summary>
    /// Operation response that also carries HTTP headers.
    /// </summary>
    public interface IHttpOperationResponse : IHttpOperation, IOperationResponse
    {
    }
}
