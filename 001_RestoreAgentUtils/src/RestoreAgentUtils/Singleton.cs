/*
 * Lazily creates one shared T per type through reflection, so T may keep its constructor
 * non-public.
 */
using System.Reflection;

namespace RestoreAgentUtils
{
    public class Singleton<T> where T : class
    {
        protected Singleton() { }
        private static T m_object = null;
        public static T Instance
        {
            get
            {
                if (m_object == null)
                {
                    // Double-checked: the second test stops a thread that waited on the lock from
                    // creating a second instance.
                    lock (typeof(T))
                    {
                        if (m_object == null)
                        {
                            // Calls the parameterless non-public instance constructor of T.
                            m_object = typeof(T).InvokeMember(typeof(T).Name,
                                                              BindingFlags.CreateInstance |
                                                              BindingFlags.NonPublic |
                                                              BindingFlags.Instance,
                                                              null, null, null) as T;
                        }
                    }
                }

                return m_object;
            }
        }
    }
}
