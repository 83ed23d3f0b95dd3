// Stand-in for the Unity engine: the Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI) and
// UnityException. This platform has no Java side: the game reaches these only on Android, so calls do nothing
// and return the type's default.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException()
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return default(FieldType);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
		}
	}

	public static class AndroidJNI
	{
		// 0 is the Java bridge's "ok"; there is nothing to attach to here.
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}
}
