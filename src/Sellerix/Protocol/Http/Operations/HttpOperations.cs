/*
 * Registry of operations keyed by their one-byte code, filled by subclass constructors and read by
 * servers to find the operation for a request code.
 */
using System.Collections.Generic;

namespace Sellerix.Protocol.Http.Operations
{
    /// <summary>
    /// The operations a server offers, keyed by their code.
    /// </summary>
    public abstract class HttpOperations
    {
        private readonly Dictionary<byte, IBaseHttpOperation> _operations = new Dictionary<byte, IBaseHttpOperation>();

        protected void Add(IBaseHttpOperation operation)
        {
            // Dictionary.Add throws ArgumentException when a second operation reuses a code that
            // is already present.
            _operations.Add(operation.Code, operation);
        }

        public bool TryGetOperation(byte operationCode, out IBaseHttpOperation operation)
        {
            return _operations.TryGetValue(operationCode, out operation);
        }
    }
}
