namespace Sellerix.Logger
{
    /// <summary>
    /// Writes a library's log lines to the sink given to Init; without one nothing is written.
    /// </summary>
    public class InternalLog
    {
        private ILog _log;

        public void Init(ILog log)
        {
            _log = log;
        }

        public bool ShouldLog(LogLevel level)
        {
            return _log != null && _log.IsEnabled(level);
        }

        /// <summary>
        /// Formats the message only when the sink is enabled for the level.
        /// </summary>
        public void ByLevel(LogLevel level, string format, params object[] args)
        {
            var log = _log;
            if (log != null && log.IsEnabled(level))
            {
                log.Log(level, string.Format(format, args));
            }
        }
    }
}
