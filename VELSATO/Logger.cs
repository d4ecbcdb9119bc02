using System;
using System.IO;

namespace VELSATO
{
    /// <summary>
    /// Writes text lines to a log file, keeping the writer open between calls unless told
    /// otherwise.
    /// </summary>
    class Logger
    {
        public enum LogErrors
        {
            /// <summary>
            /// Both error codes are -1, so callers cannot tell a missing file name from a write
            /// failure.
            /// </summary>
            NoError = 0,
            FileWriteError = -1,
            NoFileNameError = -1
        }
        //----Variables
        private StreamWriter swLogger;
        private string _FileName;
        private bool _KeepLogFileOpen = true;
        private bool _AppendToLogFile = true;
        private bool _LogFileStarted = false;
        //----Properties
        /// <summary>
        /// Gets/Sets filename of the LogFile
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        /// <summary>
        /// Setzen ob Logdatei geöffnet bleiben soll (Default: ein)
        /// </summary>
        public bool KeepLogFileOpen
        {
            get { return _KeepLogFileOpen; }
            set { _KeepLogFileOpen = value; }
        }
        /// <summary>
        /// If set to true: new logentries are appended to existing log
        /// if set to false Logfile will be overwritten every new program startup
        /// </summary>
        public bool AppendToLogFile
        {
            get { return _AppendToLogFile; }
            set { _AppendToLogFile = value; }
        }
        //----End of Properties
        //----Methods
        /// <summary>
        /// Write given text as a logfile entry
        /// </summary>
        /// <param name="strLogEntry">logentry to be written, date isn't added</param>
        /// <returns>0 : No error
        /// -1 : logfilename empty
        /// -1 : Failed to write logentry
        /// </returns>
        public int LogToFile(string strLogEntry)
        {
            // A null file name passes this check; the StreamWriter then throws and FileWriteError
            // is returned.
            if (_FileName == "")
            {
                return (int)LogErrors.NoFileNameError;
            }
            try
            {
                if (swLogger == null)
                {
                    // With append off only the first opening overwrites the file; later entries
                    // are appended, also when the writer is reopened for each entry. Each line is
                    // flushed to disk at once.
                    swLogger = new StreamWriter(_FileName, _AppendToLogFile || _LogFileStarted);
                    swLogger.AutoFlush = true;
                    _LogFileStarted = true;
                }
                swLogger.WriteLine(strLogEntry);
                if (!_KeepLogFileOpen)
                {
                    swLogger.Dispose();
                    swLogger = null;
                }
                return (int)LogErrors.NoError;
            }
            catch
            {
                return (int)LogErrors.FileWriteError;
            }
        }
        /// <summary>
        /// Write text as a logfile entry, preceeded by date and time
        /// </summary>
        /// <param name="strLogEntry">logentry to be written, date is added</param>
        /// <returns>0 : No error
        /// -1 : logfilename empty
        /// -1 : Failed to write logentry
        /// </returns>
        public int LogToFile_Date(string strLogEntry)
        {
            string strLogComplete;
            // Now is read once, so all parts come from the same instant.
            System.DateTime dtNow = System.DateTime.Now;
            strLogComplete = dtNow.ToShortDateString() + "_" +
                             dtNow.Hour.ToString("D02") + ":" +
                             dtNow.Minute.ToString("D02") + ":" +
                             dtNow.Second.ToString("D02") + "." +
                             dtNow.Millisecond.ToString("D03") +
                             " :: " + strLogEntry;
            return LogToFile(strLogComplete);
        }
        /// <summary>
        /// Stop logging, close logfile if handle is opened
        /// </summary>
        public void StopLogging()
        {
            if (swLogger != null)
            {
                swLogger.Close();
                swLogger = null;
            }
        }
        //----End of Methods
    }
}
