// Stand-in for UnityEngine.AndroidJavaObject (Unity is not on this machine): there is no Android
// runtime here, so constructing one throws, as on any platform that is not Android.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className)
        {
            throw new Exception("AndroidJavaObject: no Android runtime (" + className + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new Exception("AndroidJavaObject: no Android runtime");
        }

        public T Get<T>(string fieldName)
        {
            throw new Exception("AndroidJavaObject: no Android runtime");
        }

        public T GetStatic<T>(string fieldName)
        {
            throw new Exception("AndroidJavaObject: no Android runtime");
        }

        public void Dispose()
        {
        }
    }
}
