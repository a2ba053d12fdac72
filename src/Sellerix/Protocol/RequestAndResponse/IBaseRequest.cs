using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// Marker for the data contract an operation receives.
    /// </summary>
    public interface IBaseRequest : IBaseDTO
    {
    }
}
