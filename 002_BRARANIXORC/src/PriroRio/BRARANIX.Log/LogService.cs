using System;
using System.IO;

namespace BRARANIX.Log
{
    public class LogService
    {
        //日志文件在程序旁边
        public static void Write(string message)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BRARANIX.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}
