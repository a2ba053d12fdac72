/*
 * Holds one static Logger.InternalLog for this HTTP layer, and Init passes the given ILog on to
 * it.
 */
using Sellerix.Logger;

namespace Sellerix.Protocol.Http
{
    public static class InternalLog
    {
        internal static readonly Logger.InternalLog Log = new Logger.InternalLog();

        public static void Init(ILog logger)
        {
            Log.Init(logger);
        }
    }
}
