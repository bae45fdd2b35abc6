/*
 * Small helpers: running an action over any sequence, and building a time-stamped capture file
 * path.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace libmpv.Extensions
{
    public static class Extensions
    {
        public static void ForEachEnumerable<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>A new dated file name in the folder (created when missing).</summary>
        public static string GetCaptureFilePath(this string folder, string prefix, string extension)
        {
            Directory.CreateDirectory(folder);
            // The local time, down to the millisecond, separates the names and sorts them in time
            // order; two calls within the same millisecond give the same name.
            return Path.Combine(folder, $"{prefix}_{DateTime.Now:yyyy-MM-dd_HH-mm-ss-fff}.{extension}");
        }
    }
}
