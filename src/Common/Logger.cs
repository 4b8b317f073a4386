/*
 * Appends one timestamped line per call to log.dat in the current working directory, such as
 * "20240101093000 Info started". It truncates the file first when its last write fell on another
 * calendar day, so the file only holds entries from the current day.
 */
using System;
using System.Text;
using System.IO;

namespace BelvaTo.Common
{
    public static class Logger
    {
        public enum LogLevel
        {
            Debug, Info, Fatal
        }

        public static void Write(LogLevel level, string str)
        {
            try
            {
                string filePath = Path.Combine(Environment.CurrentDirectory, "log.dat");
                // Compares only the yyyyMMdd parts of now and of the file's last write time, so a
                // file last written yesterday is overwritten. Any I/O failure is swallowed, and
                // logging never throws to callers.
                if (File.Exists(filePath) && string.Format("{0:yyyyMMdd}", DateTime.Now) != string.Format("{0:yyyyMMdd}", File.GetLastWriteTime(filePath)))
                {
                    File.WriteAllText(filePath, string.Format("{0:yyyyMMddHHmmss} {1} {2}{3}", DateTime.Now, level.ToString(), str, Environment.NewLine), Encoding.Default);
                }
                else
                {
                    File.AppendAllText(filePath, string.Format("{0:yyyyMMddHHmmss} {1} {2}{3}", DateTime.Now, level.ToString(), str, Environment.NewLine), Encoding.Default);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
