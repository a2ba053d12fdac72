/*
 * Adds request-header checks and the outgoing X header value to the operations peer.
 */
using Sellerix.Protocol.Server;

namespace Sellerix.Protocol.Http.Server
{
    public interface IServerPeer : Operations.IServerPeer
    {
        bool IsValidHeaderX(string value);
        bool IsValidAppId(string value);
        string UpdateHeaderX();
        bool IsValidVersion(string value);
    }
}
