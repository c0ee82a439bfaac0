/*
 * Event log identifiers: lifecycle stages 1 to 5, exceptions at 2000.
 */
namespace Tekla.Structural.Common
{
    public enum TeddsEventLogId
    {
        None = 0,
        Startup = 1,
        Loading = 2,
        Loaded = 3,
        ShuttingDown = 4,
        Shutdown = 5,
        Exception = 2000,
    }
}
