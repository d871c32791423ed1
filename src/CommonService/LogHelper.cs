/*
 * Appends one line per entry to logs/yyyyMMdd.log under the application base directory and creates
 * the folder when needed. Info first serializes its object to JSON, so a string argument is
 * written quoted and escaped. Error writes its text as given.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace CommonService
{
    /// <summary>
    /// 日志：每天一个文件，写在站点的logs目录下
    /// </summary>
    public static class LogHelper
    {
        private static readonly object fileLock = new object();

        /// <summary>
        /// 记录信息，obj以JSON写入
        /// </summary>
        public static void Info(string tag, string requestId, object obj)
        {
            Write("INFO", tag, requestId, JsonConvert.SerializeObject(obj));
        }

        /// <summary>
        /// 记录错误
        /// </summary>
        public static void Error(string tag, string requestId, string msg)
        {
            Write("ERROR", tag, requestId, msg);
        }

        private static void Write(string level, string tag, string requestId, string text)
        {
            // Taken once, so the line's timestamp and the file name always agree, even at
            // midnight.
            DateTime now = DateTime.Now;
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
            string line = now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] [" + requestId + "] " + tag + " " + text + Environment.NewLine;
            // One lock for the whole process makes appends from concurrent requests take turns, so
            // their lines never interleave.
            lock (fileLock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, now.ToString("yyyyMMdd") + ".log"), line);
            }
        }
    }
}
