// Stand-in for Unity's message calls: the nearest declaration of a method, walking up from the script's class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		private static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found))
				return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t.Assembly != typeof(Messages).Assembly; t = t.BaseType)
			{
				found = Array.FindAll(t.GetMethods(Declared), m => m.Name == name && m.GetParameters().Length <= 1);
				if (found.Length > 0)
					break;
			}
			cache[(type, name)] = found;
			return found;
		}

		// Calls the method; a returned IEnumerator runs as a coroutine. False when there is no such method.
		internal static bool Send(Component c, string name, object arg, bool startCoroutine)
		{
			MethodInfo[] methods = Find(c.GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo method = methods[0];
			foreach (MethodInfo m in methods)
				if (m.GetParameters().Length == (arg == null ? 0 : 1))
					method = m;
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { ConvertArg(arg, method.GetParameters()[0].ParameterType) };
			try
			{
				IEnumerator routine = method.Invoke(c, args) as IEnumerator;
				if (routine != null && startCoroutine)
					Coroutines.Start((MonoBehaviour)c, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		private static object ConvertArg(object arg, Type type)
		{
			if (arg == null || type.IsInstanceOfType(arg))
				return arg;
			if (type.IsPrimitive)
				return Convert.ChangeType(arg, type);
			return arg;
		}
	}
}
