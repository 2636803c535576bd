using System;
using System.IO;

namespace tallaViaCommon.Utils
{
    /// <summary>
    /// Appends a message as one line to the day's log file in dir, creating the folder.
    /// </summary>
    public static class LogTextHelper
    {
        public static void WriteLog(string dir, string className, string methodName, string msg)
        {
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + className + "." + methodName + ": " + msg + Environment.NewLine);
        }
    }
}
