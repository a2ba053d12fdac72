using System.Threading;
using System.Threading.Tasks;
using Sellerix.Protocol.CustomOperations;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Server
{
    /// <summary>
    /// The application's logic behind an operation server: gives the response and the changed DTO
    /// for a request.
    /// </summary>
    public interface IOperationHandlers<TChangedDTO> where TChangedDTO : IBaseDTO
    {
        IBaseResponse OnOperationRequest(IBaseOperation operation, IBaseRequest request, IPeer peer, out TChangedDTO changedDTO);

        Task<(IBaseResponse, TChangedDTO)> OnOperationRequestAsync(IBaseOperation operation, IBaseRequest request, IPeer peer, CancellationToken cancellationToken);
    }
}
