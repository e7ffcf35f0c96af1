// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass, plain: there is no Java VM here (not on
// an Android device), so every call is logged with its arguments and answers default(T) (null for objects, 0 for numbers).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_className;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
        }

        public void Call(string methodName, params object[] args) { Log("Call", methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            Log("Call", methodName, args);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args) { Log("CallStatic", methodName, args); }

        public T Get<T>(string fieldName)
        {
            Log("Get", fieldName);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Log("GetStatic", fieldName);
            return default(T);
        }

        public void Dispose() { }

        private void Log(string kind, string member, object[] args = null)
        {
            string list = args == null ? "" : "(" + string.Join(", ", args) + ")";
            Debug.Log("AndroidJavaObject " + kind + " " + m_className + "." + member + list + ": no Java here");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
