// Stand-in for the Unity engine (UnityEngine): the Android Java bridge, never reached (the platform is never Android).
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) => throw new PlatformNotSupportedException("Android bridge: " + methodName);
        public FieldType GetStatic<FieldType>(string fieldName) => throw new PlatformNotSupportedException("Android bridge: " + fieldName);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
