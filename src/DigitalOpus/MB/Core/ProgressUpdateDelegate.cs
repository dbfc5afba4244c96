/*
 * Two progress callback shapes taking a message and float; the second returns a bool.
 */
namespace DigitalOpus.MB.Core
{
    public delegate void ProgressUpdateDelegate(string msg, float progress);
    public delegate bool ProgressUpdateCancelableDelegate(string msg, float progress);
}
