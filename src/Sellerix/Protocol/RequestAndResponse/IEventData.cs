namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// Notification event sent to a peer; OperationCode holds the event's code.
    /// </summary>
    public interface IEventData : IOperation
    {
    }
}
