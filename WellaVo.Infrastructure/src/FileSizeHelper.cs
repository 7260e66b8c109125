/*
 * Formats a byte count as a readable size using powers of 1024 and a suffix table, and keeps the
 * sign of negative counts.
 */
using System;

namespace WellaVo.Infrastructure
{
    public class FileSizeHelper
    {
        static readonly string[] sizeSuffixes = { "B", "KB", "MB", "GB", "TB", "PB", "EB" };
        const long byteConversion = 1024;

        public static string GetReadableFileSize(long byteCount)
        {
            if (byteCount == 0)
                return "0 " + sizeSuffixes[0];

            long bytes = Math.Abs(byteCount);
            // The floor of the base-1024 logarithm picks the suffix index. For example, 1536 gives
            // a log of about 1.06, so place is 1 and 1536 / 1024 = 1.5 "KB".
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, byteConversion)));
            double num = Math.Round(bytes / Math.Pow(byteConversion, place), 2);
            return string.Format("{0} {1}", Math.Sign(byteCount) * num, sizeSuffixes[place]);
        }
    }
}
