// Stand-in for Unity's Android Java bridge: AndroidJavaObject, AndroidJavaClass and AndroidJNI
// (Unity's engine, not served by any registry). A Java class is found by its name among the C#
// stand-ins of the Java side (stubs/AndroidJava/, in namespaces named as the Java packages); its
// methods and fields are reached by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class AndroidJavaException : Exception
	{
		internal AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;
		// The Java object (for a class, its java.lang.Class) and the class whose statics it reaches.
		internal readonly object target;
		readonly Type type;

		// An AndroidJavaClass argument stands for its java.lang.Class.
		public AndroidJavaObject(string className, params object[] args)
		{
			type = FindClass(className);
			target = Activator.CreateInstance(type, BindingFlags.Instance | Any, null, Unwrap(args), null);
		}

		internal AndroidJavaObject(object target, Type type)
		{
			this.target = target;
			this.type = type;
		}

		internal static Type FindClass(string className)
		{
			return typeof(AndroidJavaObject).Assembly.GetType(className) ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		static object[] Unwrap(object[] args)
		{
			return args.Select(a => a is AndroidJavaObject j ? j.target : a).ToArray();
		}

		// A Java object comes back wrapped, anything else as it is.
		static T Wrap<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return value == null ? default(T) : (T)(object)new AndroidJavaObject(value, value.GetType());
			}
			return (T)value;
		}

		// A Java exception comes out as an AndroidJavaException.
		object Invoke(object instance, string methodName, object[] args)
		{
			var method = (instance?.GetType() ?? type).GetMethods((instance == null ? BindingFlags.Static : BindingFlags.Instance) | Any)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null)
			{
				throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			}
			try
			{
				return method.Invoke(instance, Unwrap(args));
			}
			catch (TargetInvocationException e)
			{
				throw new AndroidJavaException(e.InnerException.Message);
			}
		}

		object Field(object instance, string fieldName)
		{
			var field = (instance?.GetType() ?? type).GetField(fieldName, (instance == null ? BindingFlags.Static : BindingFlags.Instance) | Any);
			if (field == null)
			{
				throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
			}
			return field.GetValue(instance);
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(target, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Wrap<T>(Invoke(target, methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(null, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Wrap<T>(Invoke(null, methodName, args));
		}

		public T Get<T>(string fieldName)
		{
			return Wrap<T>(Field(target, fieldName));
		}

		public T GetStatic<T>(string fieldName)
		{
			return Wrap<T>(Field(null, fieldName));
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : this(FindClass(className))
		{
		}

		AndroidJavaClass(Type type) : base(new java.lang.Class(type), type)
		{
		}
	}

	// Java exceptions come out of the calls above as AndroidJavaException, so none is ever pending.
	public static class AndroidJNI
	{
		public static IntPtr ExceptionOccurred()
		{
			return IntPtr.Zero;
		}

		public static void ExceptionDescribe()
		{
		}

		public static void ExceptionClear()
		{
		}
	}
}
