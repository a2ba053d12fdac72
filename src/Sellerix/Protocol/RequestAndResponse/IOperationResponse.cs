namespace Sellerix.Protocol.RequestAndResponse
{
    /// <summary>
    /// Operation result; a ReturnCode of 0 is success.
    /// </summary>
    public interface IOperationResponse : IOperation
    {
        short ReturnCode { get; set; }
        string DebugMessage { get; set; }
    }
}
