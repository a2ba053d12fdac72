/*
 * Empty base that ties HTTP event collections to NetworkActions of IBaseHttpEvent handlers.
 */
using Sellerix.Logger;
using Sellerix.Protocol.BaseNetwork;
using Sellerix.Protocol.RequestAndResponse;
using Sellerix.Types.Interfaces;

namespace Sellerix.Protocol.Http.Events
{
	public abstract class BaseHttpEvents : NetworkActions<IBaseHttpEvent>
    {
    }

}
