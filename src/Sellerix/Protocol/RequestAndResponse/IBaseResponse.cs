using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// Marker for the data contract an operation or event returns.
    /// </summary>
    public interface IBaseResponse : IBaseDTO
    {
    }
}
