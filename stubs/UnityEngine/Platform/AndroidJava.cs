// Stand-in for the Unity engine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNIHelper): there is no Java side here, so calls do nothing and return default values,
// except the device's free space.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            // The free bytes of the drive that holds the app's data, as the device reports them.
            if (methodName == "GetDeviceFreeSpace") return (ReturnType)(object)(float)new DriveInfo(Application.persistentDataPath).AvailableFreeSpace;
            return default(ReturnType);
        }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array) { return default(ArrayType); }
    }
}
