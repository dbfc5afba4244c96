/*
 * Reads the current time as Unix milliseconds and formats such stamps in UTC with invariant
 * digits, as a date or a date and time.
 */
using System;
using System.Globalization;

namespace Garmerel.Utils
{
    /// <summary>
    /// Time helpers: Java-style millisecond stamps and their MySQL date texts (UTC).
    /// </summary>
    public static class Extensions
    {
        public static long GetTimestampMs()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static string JavaTimeStampToMysqlDate(long timestampMs)
        {
            // Zero gives "1970-01-01"; near midnight the UTC date can differ from the local one.
            return DateTimeOffset.FromUnixTimeMilliseconds(timestampMs).UtcDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static string JavaTimeStampToMysqlDateTime(long timestampMs)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(timestampMs).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
