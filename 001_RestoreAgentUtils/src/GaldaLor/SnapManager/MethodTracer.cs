using System;
using System.Diagnostics;
using System.Reflection;
using RestoreAgentUtils;


namespace GaldaLor.SnapManager
{
    /// <summary>
    /// 
    /// RAII is a very powerful programming idiom in C++. It promotes exact calls of constructor and destructor for allocation and releasing of
    /// resources. Following the same idiom, MethodTracer class helps to trace function invocation through the same mechanism. RAII method can be
    /// invoked by calling mthod tracer in using pattern as follows:
    /// 
    /// public void Foo() 
    /// {
    ///     using (MethodTracer tracer = new MethodTracer()) {}
    /// }
    /// 
    /// This will make constructor and destructor of class exactly symmetric.
    ///  
    /// </summary>
    public class MethodTracer : IDisposable
    {
        /// <summary>
        /// All constructors call init directly, so the stack depth that init assumes stays the same
        /// for each of them.
        /// </summary>
        private String m_method;
        private Stopwatch m_sw;
        private string m_prefix;
        private int m_lineNumber;
        private int m_columnNumber;


        /// <summary>
        /// Logs the caller of LogEntry at Info level, with no stopwatch and no exit line.
        /// </summary>
        public static void LogEntry()
        {
            String method = "";
            int lineNumber = 0;
            int columnNumber = 0;
            getMethodInfo(out method, out lineNumber, out columnNumber);
            LogUtility.WriteInfo(string.Format("{0}(Line:{1}:Col:{2}) entered. ", method, lineNumber, columnNumber));
        }
        

        public MethodTracer(eLogLevel msglevel, string sMessage, params object[] pa)
        {
            init();
            // Only the prefix goes through string.Format. The {n} tokens in sMessage are filled
            // from pa later, by RepalceParams.
            LogUtility.WriteLog(msglevel, string.Format("{0}{1}(Line:{2}:Col:{3}) entered. ", m_prefix, m_method, m_lineNumber, m_columnNumber) + sMessage, pa);
                
        }

        public MethodTracer(string sMessage, params object[] pa)
        {
            init();
            LogUtility.WriteInfo(string.Format("{0}{1}(Line:{2}:Col:{3}) entered. ", m_prefix, m_method, m_lineNumber, m_columnNumber) + sMessage, pa);
        }

        public MethodTracer(string  sMessage)
        {
            init();
            LogUtility.WriteInfo(string.Format("{0}{1}(Line:{2}:Col:{3}) entered. ", m_prefix, m_method, m_lineNumber, m_columnNumber) + sMessage);
        }

        public MethodTracer()
        {
            init();
            LogUtility.WriteInfo(string.Format("{0}{1}(Line:{2}:Col:{3}) entered. ", m_prefix , m_method, m_lineNumber, m_columnNumber));
        }

        /// <summary>
        /// 
        /// Uses stack trace to figure out the  entered method name.
        /// 
        /// </summary>
        /// <param name="method"></param>
        /// <param name="lineNumber"></param>
        /// <param name="columnNumber"></param>
        private static void getMethodInfo(out string method, out int lineNumber, out int columnNumber)
        {
            // Frame 0 is this method and frame 1 is LogEntry, so frame 2 is LogEntry's caller. An
            // extra wrapper or inlining shifts this to a different method.
            StackTrace st = new StackTrace(true);
            StackFrame frame = st.GetFrame(2);
            MethodBase method_info = frame.GetMethod();
            method = method_info.DeclaringType + "." + method_info.Name;
            // Line and column are 0 when no symbol file is available.
            lineNumber = frame.GetFileLineNumber();
            columnNumber = frame.GetFileColumnNumber();
        }

        /// <summary>
        /// 
        /// Sets up method tracer, sequence number for this call, and start stopwatch to time scope elapsed time.
        /// 
        /// </summary>
        private void init() 
        {
            m_sw = new Stopwatch();
            m_sw.Start();

            //
            // Use stack trace to find out entered function name, so that we don't have to use string literal explicitly.
            //
            StackTrace st = new StackTrace(true);
            // Frame 0 is init, frame 1 the constructor, and frame 2 the method that created the
            // tracer.
            StackFrame frame = st.GetFrame(2);
            MethodBase method = frame.GetMethod();
            m_method = method.DeclaringType + "." + method.Name;
            m_lineNumber = frame.GetFileLineNumber();
            m_columnNumber = frame.GetFileColumnNumber();

            // The indent is the stack depth minus init, the constructor and the traced method. For
            // example, a depth of 10 gives 7 spaces, so nested traced calls print further right.
            m_prefix = new string(' ', st.GetFrames().Length - 3);
        }
        
        #region IDisposable Members

        /// <summary>
        /// Implements IDosposable.dispose() method. Invokes stop watch to measure scope length, and write into log file.
        /// </summary>
        public void Dispose()
        {
            // Logs the exit at Info with the time elapsed since init. Disposing twice logs twice.
            m_sw.Stop();
          
            LogUtility.WriteLog(eLogLevel.Info, "{0}{1} exited. duration {2}(ms)", m_prefix, m_method, m_sw.ElapsedMilliseconds);
        }
        #endregion
    }
}
