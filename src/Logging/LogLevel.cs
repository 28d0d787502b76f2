/*
 * Log severities, explicitly numbered 1 to 4, from Trace up to Error.
 */
namespace Passage.Assets.Scripts.Logging
{
    public enum LogLevel
    {
        Trace = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
    }
}
