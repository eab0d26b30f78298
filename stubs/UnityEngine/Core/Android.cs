// Stand-in for the Unity engine: the Java bridge of Android builds. No Java is reached: calls return default values,
// except static calls and fields of the Java classes that a plug-in's stand-in provides (AddJavaClass) and calls to the
// Java objects that it provides (StandIn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			javaClassName = className;
		}

		/// <summary>A Java object that a plug-in's stand-in provides: its methods answer Call.</summary>
		public static AndroidJavaObject StandIn(object javaObject)
		{
			var standIn = new AndroidJavaObject(javaObject.GetType().Name);
			standIn.javaObject = javaObject;
			return standIn;
		}

		public void Call(string methodName, params object[] args)
		{
			if (javaObject != null)
			{
				javaObject.GetType().GetMethod(methodName).Invoke(javaObject, args);
			}
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return default(ReturnType);
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			Type javaClass;
			if (javaClassName != null && javaClasses.TryGetValue(javaClassName, out javaClass))
			{
				return (ReturnType)javaClass.GetMethod(methodName).Invoke(null, args);
			}
			return default(ReturnType);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return default(FieldType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			Type javaClass;
			if (javaClassName != null && javaClasses.TryGetValue(javaClassName, out javaClass))
			{
				return (FieldType)javaClass.GetField(fieldName).GetValue(null);
			}
			return default(FieldType);
		}

		public void Dispose()
		{
		}

		readonly string javaClassName;
		object javaObject;
		static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>();

		/// <summary>A plug-in's stand-in provides a Java class by name: its static methods answer CallStatic.</summary>
		public static void AddJavaClass(string className, Type standIn)
		{
			javaClasses[className] = standIn;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
