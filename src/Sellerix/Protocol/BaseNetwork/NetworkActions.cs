using System;
using System.Collections.Generic;

namespace Sellerix.Protocol.BaseNetwork
{
    /// <summary>
    /// Actions keyed by the exact data contract type they handle.
    /// </summary>
    public abstract class NetworkActions<TAction>
    {
        private readonly Dictionary<Type, TAction> _actions = new Dictionary<Type, TAction>();

        protected void Add(Type dataContractType, TAction action)
        {
            _actions.Add(dataContractType, action);
        }

        public bool TryGet(Type dataContractType, out TAction action)
        {
            return _actions.TryGetValue(dataContractType, out action);
        }
    }
}
