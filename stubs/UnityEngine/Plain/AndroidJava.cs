// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass, plain: there is no Java VM here (not on
// an Android device), so every call is logged and answers default(T) (null for objects, 0 for numbers).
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

        public void Call(string methodName, params object[] args) { Log("Call", methodName); }

        public T Call<T>(string methodName, params object[] args)
        {
            Log("Call", methodName);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args) { Log("CallStatic", methodName); }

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

        private void Log(string kind, string member)
        {
            Debug.Log("AndroidJavaObject " + kind + " " + m_className + "." + member + ": no Java here");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
