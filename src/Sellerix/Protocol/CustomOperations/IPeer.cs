namespace Sellerix.Protocol.CustomOperations
{
    /// <summary>
    /// The other side of a connection, known by its id.
    /// </summary>
    public interface IPeer
    {
        string Id { get; }
    }
}
