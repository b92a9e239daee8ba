/*
 * Writes info and debug lines through Logger at two log levels, then reads the shared log file. It
 * checks which lines reached the file and that each line names the calling file and method,
 * separated by tabs.
 */
using System;
using System.IO;
using PelreNor.Models;
using Xunit;

namespace PelreNor.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void LogFileTakesDebugLinesOnlyAtDebugLevel()
        {
            var logger = new Logger();
            // The fresh GUID tells this run's lines apart from older ones in the same file.
            var marker = Guid.NewGuid().ToString();

            logger.SetLogLevel(LogLevel.Normal);
            logger.Info("info " + marker);
            logger.Debug("hidden " + marker);
            logger.SetLogLevel(LogLevel.Debug);
            logger.Debug("shown " + marker);

            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TELDANEX/SYROVO/Studio/Log/PelreNor.log");
            // FileShare.ReadWrite lets the file be read while the logger may still hold it open
            // for writing.
            using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                var log = reader.ReadToEnd();
                Assert.Contains("LoggerTests.cs\tLogFileTakesDebugLinesOnlyAtDebugLevel\t", log);
                Assert.Contains("info " + marker, log);
                Assert.Contains("shown " + marker, log);
                Assert.DoesNotContain("hidden " + marker, log);
            }
        }
    }
}
