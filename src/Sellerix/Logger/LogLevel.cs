/*
 * The two levels a log sink is asked about: debug and error.
 */
namespace Sellerix.Logger
{
    public enum LogLevel
    {
        Debug,
        Error
    }
}
