/*
 * Platform-neutral hook that fills in request header values.
 */
using Sellerix.Protocol.Http.Enums;
using Sellerix.Protocol.Http.Operations;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Interfaces
{
	using System.Collections.Generic;

	/// <summary>
    /// Platform independent persistence interface.
    /// </summary>
    public interface ISessionPersistence
    {
        /// <summary>
        /// Given the set of header names a request needs, the implementer writes their values into
        /// the supplied dictionary.
        /// </summary>
        void GetRequestRequiredHeaderValues(HashSet<string> requestRequiredHeader,
            Dictionary<string, string> headerValues);
    }
}
