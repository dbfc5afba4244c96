/*
 * Lists the five lifecycle states a task value can report.
 */
namespace CielaSpike
{
    public enum TaskState
    {
        Init, Running, Done, Cancelled, Error
    }
}
