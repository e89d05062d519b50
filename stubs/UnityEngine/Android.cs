// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaRunnable).
// Compile-only: the scripts reach it on Android alone, and this machine is a Linux player.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    /// <summary>
    /// Every public constructor and call here throws PlatformNotSupportedException, unlike Unity on
    /// Android, where they create and call the Java object.
    /// </summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new PlatformNotSupportedException("Android only");
        }

        protected AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException("Android only");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException("Android only");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException("Android only");
        }

        public T GetStatic<T>(string fieldName)
        {
            throw new PlatformNotSupportedException("Android only");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw new PlatformNotSupportedException("Android only");
        }
    }
}
