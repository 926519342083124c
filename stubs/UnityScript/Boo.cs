// Stand-in for the Boo runtime that Unity ships with UnityScript (Boo.Lang.dll): the callable interface,
// the Hash table, Builtins.print and the dynamic operators of Boo.Lang.Runtime.RuntimeServices.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang
{
	// A function value: UnityScript passes functions around as ICallable.
	public interface ICallable
	{
		object Call(object[] args);
	}

	// UnityScript's hash literal: a Hashtable.
	[Serializable]
	public class Hash : Hashtable
	{
		public Hash()
		{
		}

		// A hash literal compiled to its keys and values, one after the other.
		public Hash(object[] keysAndValues)
		{
			for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
				this[keysAndValues[i]] = keysAndValues[i + 1];
		}
	}

	public static class Builtins
	{
		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}
}

namespace Boo.Lang.Runtime
{
	// The operators UnityScript compiles its dynamic expressions to.
	public static class RuntimeServices
	{
		private static bool isNumber(object o)
		{
			return o is sbyte || o is byte || o is short || o is ushort || o is int || o is uint
				|| o is long || o is ulong || o is float || o is double || o is decimal || o is char;
		}

		private static bool isIntegral(object o)
		{
			return isNumber(o) && !(o is float || o is double || o is decimal);
		}

		// Calls a user-defined operator of either operand's type, if there is one.
		private static bool tryOperator(string name, object lhs, object rhs, out object result)
		{
			foreach (object o in new object[] { lhs, rhs })
			{
				if (o == null)
					continue;
				foreach (MethodInfo m in o.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != name || ps.Length != 2)
						continue;
					if ((lhs == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(lhs))
						&& (rhs == null ? !ps[1].ParameterType.IsValueType : ps[1].ParameterType.IsInstanceOfType(rhs)))
					{
						result = m.Invoke(null, new object[] { lhs, rhs });
						return true;
					}
				}
			}
			result = null;
			return false;
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (ReferenceEquals(lhs, rhs))
				return true;
			object result;
			if (tryOperator("op_Equality", lhs, rhs, out result))
				return (bool)result;
			if (lhs == null || rhs == null)
				return false;
			if (isNumber(lhs) && isNumber(rhs))
				return isIntegral(lhs) && isIntegral(rhs)
					? Convert.ToInt64(lhs) == Convert.ToInt64(rhs)
					: Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			if (lhs is Enum && isNumber(rhs) || rhs is Enum && isNumber(lhs))
				return Convert.ToInt64(lhs) == Convert.ToInt64(rhs);
			return lhs.Equals(rhs);
		}

		public static string op_Addition(string lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(string lhs, object rhs)
		{
			return lhs + rhs;
		}

		public static string op_Addition(object lhs, string rhs)
		{
			return lhs + rhs;
		}

		public static object op_Addition(object lhs, object rhs)
		{
			if (lhs is string || rhs is string)
				return string.Concat(lhs, rhs);
			if (isNumber(lhs) && isNumber(rhs))
			{
				if (isIntegral(lhs) && isIntegral(rhs))
				{
					long sum = Convert.ToInt64(lhs) + Convert.ToInt64(rhs);
					return lhs is long || rhs is long ? (object)sum : (object)(int)sum;
				}
				if (lhs is double || rhs is double || lhs is decimal || rhs is decimal)
					return Convert.ToDouble(lhs) + Convert.ToDouble(rhs);
				return Convert.ToSingle(lhs) + Convert.ToSingle(rhs);
			}
			object result;
			if (tryOperator("op_Addition", lhs, rhs, out result))
				return result;
			throw new InvalidOperationException("no addition for " + lhs + " and " + rhs);
		}

		// Converts a value to the type asked, as UnityScript's implicit casts do.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value))
				return value;
			if (toType.IsEnum)
				return Enum.ToObject(toType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			if (toType == typeof(string))
				return value.ToString();
			foreach (Type t in new Type[] { value.GetType(), toType })
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
					if ((m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType
						&& m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
						return m.Invoke(null, new object[] { value });
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType))
				return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			throw new InvalidCastException("cannot convert " + value.GetType() + " to " + toType);
		}

		public static int UnboxInt32(object value)
		{
			return value is Enum ? Convert.ToInt32(value) : (int)Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		public static long UnboxInt64(object value)
		{
			return value is Enum ? Convert.ToInt64(value) : (long)Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}

		public static double UnboxDouble(object value)
		{
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		public static bool UnboxBoolean(object value)
		{
			return ToBool(value);
		}

		// UnityScript's truth: null, false, zero and the empty string are false.
		public static bool ToBool(object value)
		{
			if (value == null)
				return false;
			if (value is bool)
				return (bool)value;
			if (value is string)
				return ((string)value).Length > 0;
			if (isNumber(value))
				return Convert.ToDouble(value) != 0;
			object result;
			if (tryOperator("op_Equality", value, null, out result))
				return !(bool)result;
			return true;
		}
	}
}
