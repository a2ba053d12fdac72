namespace Sellerix.Types.Interfaces
{
    /// <summary>
    /// Marker for every data contract that is sent between peers.
    /// </summary>
    public interface IBaseDTO
    {
    }
}
