// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (engine stand-in, see README). There is
// no Java VM off Android; the game only calls these on Android, so here a call is an error.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_className;

        public AndroidJavaObject(string className) { m_className = className; }

        public void CallStatic(string methodName, params object[] args) { throw NoVm(methodName); }

        public T CallStatic<T>(string methodName, params object[] args) { throw NoVm(methodName); }

        public void Dispose() { }

        Exception NoVm(string methodName) { return new InvalidOperationException("No Java VM off Android: " + m_className + "." + methodName); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
