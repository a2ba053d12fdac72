/*
 * Stores an operation code and a table of byte lists keyed by byte, into which data contracts are
 * serialized. Responses go under ResponseParamKey and changed DTOs under
 * ChangedPropertiesDTOParamKey. The Get methods deserialize them back. Subclasses decide where
 * OperationCode and Parameters are stored.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Sellerix.Protocol.Http.Helpers;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.RequestAndResponse
{
    public abstract class CustomHttpOperation : IHttpOperation
    {
        public Dictionary<string, string> Headers { get; set; }
        public abstract byte OperationCode { get; set; }
        public abstract Dictionary<byte, List<byte>> Parameters { get; set; }

        protected CustomHttpOperation()
        {
        }

        protected CustomHttpOperation(byte operationCode)
        {
            OperationCode = operationCode;
        }

        /// <summary>
        /// The chained constructor sets the code first, and then the response is serialized into
        /// Parameters.
        /// </summary>
        protected CustomHttpOperation(byte operationCode, IBaseResponse dataContract)
            : this(operationCode)
        {
            SetBoxedParameters(dataContract);
        }

        protected CustomHttpOperation(byte operationCode, IBaseResponse dataContract, IBaseDTO changedDataContract)
            : this(operationCode, dataContract)
        {
            // The changed DTO goes in after the response, under its own key.
            AddBoxedToParameters(changedDataContract);
        }

        protected CustomHttpOperation(byte operationCode, Dictionary<byte, List<byte>> parameters)
            : this(operationCode)
        {
            // Replaces the whole table, which can be null.
            Parameters = parameters;
        }

        public void SetParameters<T>(T dataContract) where T : IBaseResponse
        {
            AddTo(dataContract, Constants.ResponseParamKey);
        }

        public void SetBoxedParameters(IBaseResponse dataContract)
        {
            // Unlike SetParameters, this passes the runtime type to Serializer, where AddTo
            // serializes using the generic type.
            AddBoxed(dataContract, Constants.ResponseParamKey);
        }

        public void AddToParameters<T>(T dataContract) where T : IBaseDTO
        {
            AddTo(dataContract, Constants.ChangedPropertiesDTOParamKey);
        }

        private void AddTo<T>(T dataContract, byte key)
            where T : IBaseDTO
        {
            // A null contract is ignored, and Parameters is not even created.
            if (dataContract == null)
            {
                return;
            }

            if (Parameters == null)
            {
                Parameters = new Dictionary<byte, List<byte>>();
            }

            // Dictionary.Add throws ArgumentException if the key is already present, so each key
            // can be set only once per instance.
            Parameters.Add(key, new List<byte>(Serializer.Serialize(dataContract)));
        }

        public void AddBoxedToParameters(IBaseDTO dataContract)
        {
            AddBoxed(dataContract, Constants.ChangedPropertiesDTOParamKey);
        }

        private void AddBoxed(IBaseDTO dataContract, byte key)
        {
            if (dataContract == null)
            {
                return;
            }

            if (Parameters == null)
            {
                Parameters = new Dictionary<byte, List<byte>>();
            }

            Parameters.Add(key, new List<byte>(Serializer.Serialize(dataContract, dataContract.GetType())));
        }

        [return: MaybeNull]
        public T GetResponseFromParameters<T>() where T : IBaseResponse
        {
            return GetFromParameters<T>(Constants.ResponseParamKey);
        }

        [return: MaybeNull]
        public T GetChangedFromParameters<T>() where T : IBaseDTO
        {
            return GetFromParameters<T>(Constants.ChangedPropertiesDTOParamKey);
        }

        [return: MaybeNull]
        private T GetFromParameters<T>(byte key) where T : IBaseDTO
        {
            byte[] bytes;
            // If the table or key is missing, or the list is null, an empty byte array is
            // deserialized instead. The result then depends on Serializer, which is why it is
            // marked MaybeNull.
            if (Parameters != null && Parameters.TryGetValue(key, out var list) && list != null)
            {
                bytes = list.ToArray();
            }
            else
            {
                bytes = new byte[0];
            }

            return Serializer.Deserialize<T>(bytes);
        }
    }
}
