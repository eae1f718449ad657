/*
 * Exception identified by an error id string with its format arguments, plus a settable numeric
 * code.
 */
using System;
using System.Runtime.Serialization;

namespace RestoreAgentUtils
{
    public class RAException : Exception
    {
        private string m_ErrorId;
        [DataMember]
        public string ErrorId
        {
            get
            {
                return m_ErrorId;
            }
        }

        private object[] m_Args;

        [DataMember]
        public object[] ParamList
        {
            get
            {
                return m_Args;
            }
        }
        
        /// <summary>
        /// No message reaches the base Exception, so Message is its default text; the id and args
        /// carry the detail.
        /// </summary>
        public RAException(string errorId, params object[] args)
        {
            m_ErrorId = errorId;
            m_Args = args;
        }

        /// <summary>
        /// Stays -1 unless a caller sets ErrorCode.
        /// </summary>
        private int m_ErrorCode = -1;

        [DataMember]
        public int ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
            set
            {
                m_ErrorCode = value;
            }
        }

    }
}
