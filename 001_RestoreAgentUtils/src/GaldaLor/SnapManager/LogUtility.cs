using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using RestoreAgentUtils;
using System.IO;

namespace GaldaLor.SnapManager
{
    /// <summary>
    /// Process-wide logger. The static Write methods do nothing until GetUniqueInstance has created
    /// the instance. Each message opens the file, appends, and closes it again.
    /// </summary>
    public class LogUtility
    {
        /// <summary>
        /// 20 * 1024 * 1024 = 20,971,520 bytes.
        /// </summary>
        const long DEFAULT_MAX_SIZE = 20 * 1024 * 1024;

        public TraceLevel ApplogLevel
        {
            get;
            set;
        }

        private static LogUtility uniqueInstance = null;


        /// <summary>
        /// Get an unique default instance of LogUtility class. Underlying log file is scrambled and uses .dat extension,
        /// and default to 20MB of max file size.
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static LogUtility GetUniqueInstance(string sFileName)
        {
            // The first call wins. Later calls get the existing instance, and their file name,
            // scramble flag and size are ignored.
            if (uniqueInstance == null)
            {
                uniqueInstance = new LogUtility(sFileName, true, DEFAULT_MAX_SIZE);
            }
            return uniqueInstance;
        }
        /// <summary>
        /// Get an unique default instance of LogUtility class. Underlying log file uses .dat extension when scrambled,
        /// and default to 20MB of max file size.
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="bScambled"></param>
        /// <returns></returns>
        public static LogUtility GetUniqueInstance(string sFileName, bool bScambled)
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new LogUtility(sFileName, bScambled, DEFAULT_MAX_SIZE);
            }
            return uniqueInstance;
        }
        /// <summary>
        /// 
        /// Get an unique instance of LogUtility class. maxFileSize determines when to create a new log file to either 
        /// .dat of .log file.
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="bScambled"></param>
        /// <param name="maxFileSize">specifies max size of files before create a new one </param>
        /// <returns></returns>
        public static LogUtility GetUniqueInstance(string sFileName, bool bScambled, long maxFileSize)
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new LogUtility(sFileName, bScambled, maxFileSize);
            }
            return uniqueInstance;
        }
        /// <summary>
        /// Write a log message in debug information
        /// </summary>
        /// <param name="sMessage"></param>
        public static void WriteLog(string sMessage)
        {
            // Logs at Error level, so the message appears at every switch level except Off.
            if(uniqueInstance != null)
                uniqueInstance.WriteLine(eLogLevel.Error, sMessage);
        }
        /// <summary>
        /// Write a verbose message in debug information
        /// </summary>
        /// <param name="sMessage"></param>
        public static void WriteVerbose(string sMessage, params object[] pa)
        {
            WriteLog(eLogLevel.Verbose, sMessage, pa);
        }

        /// <summary>
        /// Write an info message in debug information
        /// </summary>
        /// <param name="sMessage"></param>
        public static void WriteInfo(string sMessage, params object[] pa)
        {
            WriteLog(eLogLevel.Info, sMessage, pa);
        }
        /// <summary>
        /// Write a warning message in debug information
        /// </summary>
        /// <param name="sMessage"></param>
        public static void WriteWarning(string sMessage, params object[] pa)
        {
            WriteLog(eLogLevel.Warning, sMessage, pa);
        }

        /// <summary>
        /// Write an error message in debug information
        /// </summary>
        /// <param name="sMessage"></param>
        public static void WriteError(string sMessage, params object[] pa)
        {
            WriteLog(eLogLevel.Error, sMessage, pa);
        }


        /// <summary>
        /// Write a message in debug information
        /// </summary>
        /// <param name="sMessage"></param>
        public static void WriteLog(eLogLevel msglevel, string sMessage)
        {
            if (uniqueInstance != null)
                uniqueInstance.WriteLine(msglevel, sMessage);
        }
       
        /// <summary>
        /// 
        /// Write log with format parameters then invoke string formatting function.
        /// 
        /// </summary>
        /// <param name="msglevel"></param>
        /// <param name="sMessage"></param>
        /// <param name="pa"></param>
        public static void WriteLog(eLogLevel msglevel, string sMessage, params object[] pa)
        {
            if (uniqueInstance != null)
            {   
                // Unlike string.Format, unmatched braces never throw here.
                sMessage = RepalceParams(sMessage, pa);
                
                uniqueInstance.WriteLine(msglevel, sMessage);
            }
        }

        /// <summary>
        /// Replaces only exact "{n}" tokens. Tokens with format specifiers such as "{0:X}" stay as
        /// they are. For example, "{0} of {1}" with (3, null) gives "3 of Null".
        /// </summary>
        private static string RepalceParams(string str, params object[] pa)
        {
            if (pa != null)
            {
                for (int iParam = 0; iParam < pa.Length; iParam++)
                {
                    if (pa[iParam] == null)
                    {
                        str = str.Replace("{" + iParam + "}", "Null");
                    }
                    else
                    {
                        str = str.Replace("{" + iParam + "}", pa[iParam].ToString());
                    }
                }
            }
            return str;
        }
        private long m_maxFileSize = DEFAULT_MAX_SIZE;

        
        /// <summary>
        /// Constructor of LogUtility class. All utility functions involve writing to file is done through the 
        /// file object created in this constructor.
        /// </summary>
        /// <param name="sFileName">debug information will be written to sFileName in the assembly's directory</param>
        /// <param name="bScrambled">[in] true to write a scrambled .dat file; false to write a plain .log file.</param>
        private LogUtility(string sFileName, bool bScrambled, long maxFileSize)
        {
            // The level comes from the "TraceLevelSwitch" entry in the application config. Without
            // that entry the switch is Off and nothing is written.
            ApplogLevel = new TraceSwitch("TraceLevelSwitch", "Entire application logging Level").Level;
            
            m_fileName = sFileName;
            m_writer = null;
            m_bScrambled = bScrambled;
            m_maxFileSize = maxFileSize;
               
            if(bScrambled)
            {
                // Every ".log" in the name is replaced, not only the extension.
                m_fileName = m_fileName.Replace(".log", ".dat");
            }
            string sLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // The file goes in the directory of this assembly, not the working directory.
            m_sdir = Path.GetDirectoryName(sLocation);
            m_fullFileName = m_sdir + "\\" + m_fileName;
  
            // Written at Error level, so the active level is recorded whenever logging is on.
            WriteLine(eLogLevel.Error, "Application Trace level is " + ApplogLevel.ToString());
        }

        private string FormatMessage(string szLogMessage)
        {
            string szMsg;
            DateTime dateTime = DateTime.Now;
            String s1 = dateTime.ToString("MM/dd/yyyy hh:mm:ss");
            Int32 ms = dateTime.Millisecond;

            szMsg = s1 + ":" + ms.ToString("000");
            // The line layout is "MM/dd/yyyy hh:mm:ss:mmm (PID:nnnnn ,TID:nnnnn): message".
            szMsg += " (PID:" + Process.GetCurrentProcess().Id.ToString("00000");
            szMsg += " ,TID:" + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString("00000");
            szMsg += "): " + szLogMessage;

            return szMsg;

        }

        void Close()
        {
            // Does nothing when no writer is open, so it can run both before and after each write.
            if (m_writer != null)
            {
                m_writer.Flush();
                m_writer.Close();
                m_writer = null;
            }
        }
        /// <summary>
        /// 
        /// Create a stream writer upon the full log file. 
        /// </summary>
        void CreateStreamWriter()
        {
            // A missing file is created with its header. A file at or above the maximum size is
            // rotated first. Otherwise the file is opened for append, with reads allowed by
            // others.
            FileInfo file = new FileInfo(m_fullFileName);
            if (!file.Exists)
            {
                CreateNewfile(file);
            }
            else
            {
                //
                // Check if log file has passed log file size. If so, close old log file and create a new one.
                // 
                long length = file.Length;
                // The size is checked before every message, so a file exceeds the limit by at most
                // one line before it rotates.
                if (length >= m_maxFileSize)
                {
                    BackpLogFile(file);
                    CreateNewfile(file);
                    return;
                }
                else
                {
                    m_writer = file.Open(FileMode.Append, FileAccess.Write, FileShare.Read);
                }
            }
        }

        /// <summary>
        /// Rename log file to keep at most n recycled log files.
        /// </summary>
        /// <param name="file"></param>
        private void BackpLogFile(FileInfo file)
        {
            // Shifts backups up by one, from i = 19 down to 1. The name for i + 1 is freed first,
            // then file i is copied into it and deleted. At i = 0 the current file becomes
            // name001, so 001 is always the newest and 019 is dropped. Names keep the current base
            // name, for example "agent.dat" becomes "agent001.dat". A failed step is skipped and
            // the loop carries on.
            try
            {
                // Released first, so this instance holds no handle on the current file while it is
                // copied and deleted.
                Close();
                //
                // Choose scrambled file or .log file suffix. 
                //
                string suffix = m_bScrambled ? ".dat" : ".log";
                int max = 20;
                string final = "" ;
                for (int i = max - 1; i >= 0; --i)
                {
                    string name = Path.GetFileNameWithoutExtension(file.Name) + string.Format("{0:000}", i) + suffix;
                    string logName = m_sdir + "\\" + name;
                    FileInfo fi = new FileInfo(logName);
                    try
                    {
                        if (i == 0)
                        {
                            file.CopyTo(final);
                            file.Delete();
                        }
                        else
                        {
                            if(fi.Exists)
                            {   
                                //
                                // The last file is always open as writer. There is no way to rename it. Copy last file's data 
                                // and wirte to the second last file, which is no in use.
                                //
                                if(final != "")
                                    fi.CopyTo(final);
                                fi.Delete();
                                
                            }
                            final = logName;
                        }
                
                        
                    }
                    catch (Exception)
                    {
                        //
                        // if something goes wrong, log file is either in use, or next file in use. Or we can not countinue because
                        // of permission or other reasons. No logging here since we are using the false file and it's going to break
                        // dependency loop.
                        // 
                    }

                }
            }
            catch (Exception)
            {
            }
            
        }
        /// <summary>
        /// Create log file, write marker for scrambled file, write basic file version to indetify potiential version conflict.
        /// </summary>
        /// <param name="file"></param>
        private void CreateNewfile(FileInfo file)
        {
            // Create truncates any existing file. The marker bytes come first, before any
            // scrambled text, and every new file starts with the version header line.
            m_writer = file.Create();
            if (m_bScrambled)
            {
                m_writer.Write(marker.markerdata, 0, marker.markerdata.Length);
            }

            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            WriteText("Product Version:" + fvi.FileVersion  + " Special build:" + fvi.SpecialBuild);
        }

        private void WriteText(string message)
        {
            Byte[] data;
            if (m_bScrambled)
            {
                // Each line is scrambled on its own, including its "\r\n". XORing again with the
                // same key restores the text.
                UTF8Encoding writer = new UTF8Encoding();
                data = writer.GetBytes(message + "\r\n");
                int i = 0;
                foreach (byte b in data)
                {
                    data[i++] = (byte)(b ^ marker.key);
                }

            }
            else
            {
                data = new UTF8Encoding(true).GetBytes(message + "\r\n");
            }
            m_writer.Write(data, 0, data.Length);
        }
        string m_fileName;
        FileStream m_writer;
        string m_fullFileName;
        string m_sdir;
        bool m_bScrambled;
        bool m_bReportingError;

        public string FileName
        {
            set { m_fileName = value; }
            get { return m_fileName; }
        }

        /// <summary>
        /// For debug information, log into the log file in the assembly's directory
        /// </summary>
        /// <param name="msg"></param>
        private void WriteLine(eLogLevel msglevel, string sMessage)
        {
            
            // Off returns before any formatting or file access.
            if (ApplogLevel == TraceLevel.Off)
                return;
            
            
            // Error is 1, so a message passes when its number is at most the switch level. At
            // Warning (2), Error and Warning pass, while Info and Verbose are dropped.
            if ((int)msglevel <= (int)ApplogLevel)
            {

                string szLog = FormatMessage(sMessage);
                // Serialises writers within this process. The file is reopened for each message,
                // so a rotation can happen between any two lines.
                lock (this)
                {
                    try
                    {
                        Close();
                        CreateStreamWriter();
                        WriteText(szLog);
                        m_writer.Flush();

                    }
                    catch (Exception ex)
                    {
                        // If LogTraceListener is registered, this goes back into WriteLine on the
                        // same thread. Monitor locks are reentrant, so the lock does not block it;
                        // the flag keeps a second failure from being reported again.
                        if (!m_bReportingError)
                        {
                            m_bReportingError = true;
                            try
                            {
                                Trace.WriteLine(ex.Message);
                            }
                            finally
                            {
                                m_bReportingError = false;
                            }
                        }
                    }

                    // Runs after a failure too, so no handle is kept between messages.
                    Close();
                }
            }
            
        }
    }
    /// <summary>
    /// Routes Trace output into LogUtility by event type; Critical and any other type are logged as
    /// Verbose. Write and WriteLine log at Error level. The format string's {n} tokens are filled
    /// from args.
    /// </summary>
    public class LogTraceListener : TraceListener
    {
        public LogTraceListener()
        {
        }
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            switch (eventType)
            {
                case TraceEventType.Information:
                    LogUtility.WriteInfo(format, args);
                    break;
                case TraceEventType.Error:
                    LogUtility.WriteError(format, args);
                    break;
                case TraceEventType.Warning:
                    LogUtility.WriteWarning(format, args);
                    break;
                case TraceEventType.Verbose:
                    LogUtility.WriteVerbose(format, args);
                    break;
                default :
                    LogUtility.WriteVerbose(format, args);
                    break;
            }
         
        }

        public override void Write(string message)
        {
            WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            LogUtility.WriteLog(message);
        }
    }
}
