/*
 * Formats log lines and passes them to log4net with the caller's source file name, member name and
 * line number, which the compiler fills in through the caller-info attributes. Whether Debug
 * output is written depends on the level set through SetLogLevel, while Info and Error messages
 * always reach log4net.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;
using log4net;
using log4net.Appender;

namespace PelreNor.Models
{
    public class Logger : ILogger
    {
        /// <summary>ロガー</summary>
        private ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>ログレベル</summary>
        private LogLevel currentLogLevel;

        private string ConvertToMessage(string message, string methodName, string path, int numberOfLine)
        {
            string fileName = System.IO.Path.GetFileName(path);
            return string.Format("{0}\t{2}\t{1}\t{3}", fileName, numberOfLine, methodName, ToolUtility.SjisToUtf8(message));
        }

        public void SetLogLevel(LogLevel logLevel)
        {
            currentLogLevel = logLevel;
        }


        public void Debug(string message, [CallerMemberName] string methodName = "", [CallerFilePath] string path = "", [CallerLineNumber] int numberOfLine = 0)
        {
            // Only the Debug level lets debug output through; Info and Error are always passed
            // to log4net, which may still filter them by its own configuration.
            if (currentLogLevel == LogLevel.Normal)
            {
                return;
            }

            logger.Debug(ConvertToMessage(message, methodName, path, numberOfLine));
        }

        public void Info(string message, [CallerMemberName] string methodName = "", [CallerFilePath] string path = "", [CallerLineNumber] int numberOfLine = 0)
        {
            logger.Info(ConvertToMessage(message, methodName, path, numberOfLine));
        }

        public void Error(string message, [CallerMemberName] string methodName = "", [CallerFilePath] string path = "", [CallerLineNumber] int numberOfLine = 0)
        {
            logger.Error(ConvertToMessage(message, methodName, path, numberOfLine));
        }

        /// <summary>
        /// Logs exception.ToString(), which carries the type, message and stack trace; a null
        /// exception throws NullReferenceException before anything is logged.
        /// </summary>
        public void ErrorByException(Exception exception, [CallerMemberName] string methodName = "", [CallerFilePath] string path = "", [CallerLineNumber] int numberOfLine = 0)
        {
            logger.Error(ConvertToMessage(exception.ToString(), methodName, path, numberOfLine));
        }
    }
}
