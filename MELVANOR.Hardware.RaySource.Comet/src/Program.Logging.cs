/*
 * Log severities, ordered from Debug (0) up to Fatal (4).
 */
namespace MELVANOR.Hardware.RaySource.Comet
{
    public enum CometLogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
