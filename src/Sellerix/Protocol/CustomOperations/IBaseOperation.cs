using System;

namespace Sellerix.Protocol.CustomOperations
{
    /// <summary>
    /// An operation known by its code, with the type its request body is read as.
    /// </summary>
    public interface IBaseOperation
    {
        byte Code { get; }
        string CodeName { get; }
        Type RequestType { get; }
    }
}
