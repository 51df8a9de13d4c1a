/*
 * Appends timestamped lines to a rotating log file in a per-project folder under C:\ProgramData.
 * Instance builds one shared Logger, reading a filter setting from the registry once at that
 * point. log applies that filter, then holds the shared lock while it creates the folder, rotates
 * log.txt through numbered files once it reaches 1 MB, and appends one line. Failures during
 * rotation fall back to log.txt, and write failures are ignored.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Threading;

namespace RenviVex
{
    /// <summary>
    /// Serves both as the label written with each message and as the filter value; a filter of None
    /// turns filtering off.
    /// </summary>
    public enum LogMsgSource
    {
        Debug,
        Information,
        Warning,
        Error,
        Fatal,
        ClearStethTest,
        None
    }

    public class Logger
    {
        /// <summary>
        /// GetLogFileName fills {0} with "" or a number; the leading backslash lets callers append
        /// the name directly to a folder path.
        /// </summary>
        private const string LOG_FILE_NAME = @"\log{0}.txt";
        private const int ONEMB = 1048576;
        private const int TARGET_MAX_FILE_LEN = ONEMB;      // Max LOG file size.  1 MB
        private const int MAX_FILES = 5;                    // Move log to log1, log1 to log2, etc. log4 is deleted.
        
        /// <summary>
        /// Volatile so the unlocked null check in Instance sees a fully built object.
        /// </summary>
        private static volatile Logger _instance = null;
        /// <summary>
        /// One lock guards both creating the instance and every file write, so writes from all
        /// threads are serialized.
        /// </summary>
        private static object _writeLock = new object();
        private string _projectName = DEFAULT_PROJECT_NAME;
        private const string DEFAULT_PROJECT_NAME = "Logger";
        /// <summary>
        /// Static and set only by GetFilter, so it is read just once, on first access to Instance.
        /// </summary>
        private static LogMsgSource Filter;
        private Logger()
        {
            _projectName = DEFAULT_PROJECT_NAME;
        }
        public static Logger Instance
        {
            get
            {
                if( _instance == null)
                {
                    lock (_writeLock)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the instance while this one waited.
                        if( _instance == null)
                        {
                            GetFilter();
                            _instance = new Logger();
                        }
                    }
                }
    
                return _instance;
            }
        }
        /// <summary>
        /// A missing key, a missing value or any unrecognized string gives None; a missing value
        /// comes back null and falls to default.
        /// </summary>
        private static void GetFilter()
        {
             Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\LANLEDEX GROUP,LLC\RenviVex", false);
             if (rk == null)
             {
                 Filter = LogMsgSource.None;
                 return;
             }
 
             string FilterString = (string)rk.GetValue("LogFilter");

             switch (FilterString)
             {
                 case "Debug":
                     Filter = LogMsgSource.Debug;
                     break;

                 case "Information":
                     Filter = LogMsgSource.Information;
                     break;

                 case "Warning":
                     Filter = LogMsgSource.Warning;
                     break;

                 case "Error":
                     Filter = LogMsgSource.Error;
                     break;

                 case "Fatal":
                     Filter = LogMsgSource.Fatal;
                     break;

                 case "ClearStethTest":
                     Filter = LogMsgSource.ClearStethTest;
                     break;

                 default:
                     Filter = LogMsgSource.None;
                     break;
             }
       }
        public void SetProjectName(string projName)
        {
            _projectName = projName;
        }
        private string CurrentTimeStamp()
        {
                DateTime dt = DateTime.Now;
    
                string ts = String.Format("{0}/{1}/{2} {3}:{4}:{5}.{6}", dt.Month, dt.Day, dt.Year, 
                                    dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                return ts;        
        }
        /// <summary>
        /// With MAX_FILES 5, 0 gives "\log.txt", 3 gives "\log3.txt", and 5 or more also gives
        /// "\log.txt".
        /// </summary>
        private string GetLogFileName(int number)
        {
            // Reversed.   Format = log#.txt  where larger numbers are earlier files.
            // log.txt is current.  Oldest (log4.txt) is deleted to make room, then log3->log4, log2->log3, log1->log2, log->log1.
            string index = "";
            if ((number > 0) && (number < MAX_FILES))
            {
                index = number.ToString();
            }
            return String.Format(LOG_FILE_NAME, index);
        }
        private void ShiftFiles(string fullPath)
        {
            // The oldest file is deleted first because File.Move throws when its destination
            // already exists.
            string OldestLog = fullPath + GetLogFileName(MAX_FILES - 1);
            if (File.Exists(OldestLog))
            {
                File.Delete(OldestLog);
            }

            // Start at log3, shift to log4.  Then, log2->log3, log1->log2.  Finally, log->log1
            for (int MoveToNum = MAX_FILES - 1; MoveToNum > 0; MoveToNum--)
            {
                string MoveTo = fullPath + GetLogFileName(MoveToNum);
                string MoveFrom = fullPath + GetLogFileName(MoveToNum - 1);
                if (File.Exists(MoveFrom))
                {
                    File.Move(MoveFrom, MoveTo);
                }
            }
        }
        /// <summary>
        /// When Filter is not None, a line is written only if FilterValue equals Filter exactly;
        /// src plays no part. For example, with Filter Warning, log(Error, "x") keeps the default
        /// None and is dropped.
        /// </summary>
        public void log(LogMsgSource src, string msg, LogMsgSource FilterValue = LogMsgSource.None)
        {
            if (Filter != LogMsgSource.None)
            {
                if (Filter != FilterValue)
                {
                    return;
                }
            }

            lock(_writeLock)
            {
                string directory = @"C:\ProgramData\";
                // The folder name comes from _projectName, so SetProjectName must be called before
                // logging to write anywhere other than the "Logger" folder.
                string path = Path.Combine(directory, @"LANLEDEX GROUP LLC\" + _projectName);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                FileInfo logFile = null;
                
                // Get current file.  If it's too large, then move
                // log.txt -> log1.txt, log1 -> log2, log2 -> log3, log3 -> log4, log4 is deleted. new log.txt is created.
                try
                {
                    logFile = new FileInfo(path + GetLogFileName(0));

                    // Rotation happens only after a write pushes the file to at least 1 MB, so a
                    // file can go somewhat past that limit.
                    if (logFile.Exists && logFile.Length >= TARGET_MAX_FILE_LEN)
                    {
                        ShiftFiles(path);

                        logFile = new FileInfo(path + GetLogFileName(0));
                    }
                }
                catch
                {
                    // If the size check or rotation throws, the line still goes to log.txt below.
                    logFile = null;
                }

                if (logFile == null)
                {
                    logFile = new FileInfo(path + GetLogFileName(0));
                }

                try
                {
                    using (StreamWriter sw = logFile.AppendText())
                    {
                        // Timestamp fields are not zero-padded, so 9:05:03 is printed as 9:5:3.
                        string msgString = String.Format( "[{0}] [{1}] [{2}] - {3}", CurrentTimeStamp(), src.ToString(), Thread.CurrentThread.ManagedThreadId, msg);
                        sw.WriteLine(msgString);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
