/*
 * Static file logger used across the program: Initialize reads the level and file name from
 * settings and opens a writer that appends to the file. Each WriteLogEntry drops entries above the
 * configured level, or when no writer exists. Writes, settings loads and saves, and writer
 * replacement all run under one lock. SaveLogInfoToAppConfig stores new values and reopens the
 * writer at once.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace BrowserConnector
{
    public static class Logger
    {
        /// <summary>
        /// An entry is written when its level is at or below the configured level, so LOW entries
        /// appear at every setting.
        /// </summary>
        public const int LOGLEVEL_HIGH = 3;
        public const int LOGLEVEL_MEDIUM = 2;
        public const int LOGLEVEL_LOW = 1;

        private static Object loggerLock = new Object();

        private static String logFileName;
        private static int logLevel;

        private static StreamWriter writer;

        public static void Initialize()
        {
            // Load the log settings for the first time
            refreshLogSettings();
        }

        public static void Dispose()
        {
            // Closes the writer but keeps the reference, so later writes throw on the closed
            // writer and the catch in WriteLogEntry drops them.
            lock (loggerLock)
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }
            }
        }

        public static void LoadLogInfoFromAppConfig(out int logLevel, out String browserConnectorLogFileName, out String ctiConnectorLogFileName)
        {
            lock (loggerLock)
            {
                // A stored level of 0, the default, means LOW; empty file settings fall back to
                // files in the current directory.
                logLevel = Properties.Settings.Default.LogLevel != 0 ? Properties.Settings.Default.LogLevel : LOGLEVEL_LOW;
                browserConnectorLogFileName =
                  Properties.Settings.Default.BrowserConnectorLogFile != String.Empty
                  ? Properties.Settings.Default.BrowserConnectorLogFile
                  : Directory.GetCurrentDirectory() + @"\browser_connector.log";
                ctiConnectorLogFileName =
                  Properties.Settings.Default.CtiConnectorLogFile != String.Empty
                  ? Properties.Settings.Default.CtiConnectorLogFile
                  : Directory.GetCurrentDirectory() + @"\cti_connector.log";
            }
        }

        public static void SaveLogInfoToAppConfig(int logLevel, String browserConnectorLogFileName, String ctiConnectorLogFileName)
        {
            lock (loggerLock)
            {
                Properties.Settings.Default.LogLevel = logLevel;
                Properties.Settings.Default.BrowserConnectorLogFile = browserConnectorLogFileName;
                Properties.Settings.Default.CtiConnectorLogFile = ctiConnectorLogFileName;
                Properties.Settings.Default.Save();
                // refreshLogSettings takes loggerLock again through LoadLogInfoFromAppConfig and
                // Dispose; C# locks are reentrant on the same thread, so this does not deadlock.
                refreshLogSettings();
            }
        }

        public static void WriteLogEntry(TraceLevel level, String text, Exception e)
        {
            WriteLogEntry(toLogLevel(level), text, e);
        }

        public static void WriteLogEntry(TraceLevel level, String text)
        {
            WriteLogEntry(toLogLevel(level), text);
        }

        // Error, Warning and Info map onto LOW, MEDIUM and HIGH; Verbose is logged as HIGH.
        private static int toLogLevel(TraceLevel level)
        {
            return Math.Min((int)level, LOGLEVEL_HIGH);
        }

        public static void WriteLogEntry(int level, String text, Exception e)
        {
            // e must not be null; its message and stack trace are appended below the text.
            StringBuilder textWithException = new StringBuilder();
            textWithException.AppendLine(text);
            textWithException.Append(" Error message: ");
            textWithException.AppendLine(e.Message);
            textWithException.Append(" StackTrace: ");
            textWithException.Append(e.StackTrace);

            WriteLogEntry(level, textWithException.ToString());
        }

        public static void WriteLogEntry(int level, String text)
        {
            // Any entry containing "password" in any letter case is dropped whole, including
            // exception text, before the lock is taken.
            if (text.ToUpper().Contains("PASSWORD"))
            {
                return;
            }

            lock (loggerLock)
            {
                if (logLevel < level || writer == null)
                {
                    return;
                }

                try
                {
                    // The invariant-culture "G" format gives the same timestamp layout on every
                    // machine locale.
                    writer.WriteLine(DateTime.Now.ToString("G", CultureInfo.InvariantCulture.DateTimeFormat) + ": " + text);
                }
                catch
                {
                    // just ignore the exception.
                }
            }
        }

        private static void refreshLogSettings()
        {
            String ctiConnectorLogFileName;
            LoadLogInfoFromAppConfig(out logLevel, out logFileName, out ctiConnectorLogFileName);
            setStreamWriter();
        }

        private static void setStreamWriter()
        {
            // Closes the old writer first; if opening the new file then fails, the old closed
            // writer stays in place.
            Dispose();
            try
            {
                // Only the browser connector log is opened; the CTI file name is loaded but not
                // used here.
                writer = File.Exists(logFileName) ? File.AppendText(logFileName) : File.CreateText(logFileName);
                writer.AutoFlush = true;
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
