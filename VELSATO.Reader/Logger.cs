using System;
using System.IO;

namespace VELSATO { 
  class Logger {
    private StreamWriter swLogger;
    private bool _KeepLogFileOpen = true;
    private bool _AppendToLogFile = true;
    private bool _LogFileStarted = false;

    private string _FileName;

    #region Constructors
    public Logger() {
    }
    #endregion Constructors

    #region Enumerations
    /// <summary>
    /// FileWriteError and NoFileNameError share -1, so a caller cannot tell them apart by value.
    /// </summary>
    public enum LogErrors {
      NoError = 0,
      FileWriteError = -1,
      NoFileNameError = -1,
    }
    #endregion
        
    #region Properties

    public string FileName { get { return _FileName; }
                             set { _FileName = value; }
    }

    /// <summary>
    /// Default: true
    /// </summary>
    public bool KeepLogFileOpen { get { return _KeepLogFileOpen; }
                                  set { _KeepLogFileOpen = value; }
    }

    /// <summary>
    /// Default: true
    /// </summary>
    public bool AppendToLogFile { get { return _AppendToLogFile; }
                                  set { _AppendToLogFile = value; }
    }
    #endregion


    #region Methods
    public int LogToFile(string strLogEntry) {
      
      // Only the empty string is rejected; a null name falls through to the StreamWriter and is
      // reported as FileWriteError.
      if (_FileName == "") {
        return (int)LogErrors.NoFileNameError;
      }

      try {
        // The writer is created lazily and, with KeepLogFileOpen true, kept open across calls
        // until StopLogging closes it. Each line is flushed at once; with append off only the
        // first opening overwrites the file.
        if (swLogger == null) {
          swLogger = new StreamWriter(_FileName, _AppendToLogFile || _LogFileStarted);
          swLogger.AutoFlush = true;
          _LogFileStarted = true;
        }
        
        swLogger.WriteLine(strLogEntry);
        
        // Disposing after each entry releases the file, at the cost of reopening it on every
        // call.
        if (_KeepLogFileOpen == false) {
          swLogger.Dispose();
          swLogger = null; 
        }

        return (int)LogErrors.NoError;
      }
      catch {
        return (int)LogErrors.FileWriteError;
      }
    }

    public int LogToFile_Date(string strLogEntry) {
      
      // DateTime.Now is read once, so all fields come from the same instant; the date part
      // follows the current culture.
      DateTime dtNow = DateTime.Now;
      return LogToFile(dtNow.ToShortDateString() + "_" + 
                       dtNow.Hour.ToString("D02") + ":" +
                       dtNow.Minute.ToString("D02") + ":" +
                       dtNow.Second.ToString("D02") + "." +
                       dtNow.Millisecond.ToString("D03") +
                       " :: " +
                       strLogEntry);

      }

    public void StopLogging() {
      if (swLogger != null) { 
        swLogger.Close();
        swLogger = null;
      }
    } // function StopLogging



    #endregion Methods
  
    
  
  }
}
