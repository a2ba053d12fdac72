namespace Sellerix.Logger
{
    /// <summary>
    /// Sink for log lines, handed in by the application.
    /// </summary>
    public interface ILog
    {
        bool IsEnabled(LogLevel level);
        void Log(LogLevel level, string message);
    }
}
