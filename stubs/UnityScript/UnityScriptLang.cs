// Stand-in for the UnityScript runtime that Unity ships (UnityScript.Lang.dll): the dynamic Array,
// parseInt and parseFloat, the for-in helpers and the length extension.
using System;
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	// UnityScript's dynamic list.
	[Serializable]
	public class Array : CollectionBase
	{
		public Array()
		{
		}

		public Array(params object[] items)
		{
			AddRange(items);
		}

		public Array(IEnumerable items)
		{
			AddRange(items);
		}

		public static implicit operator Array(System.Array items)
		{
			return new Array((IEnumerable)items);
		}

		// A list decoded from JSON, coerced to an Array as UnityScript's casts do.
		public static implicit operator Array(ArrayList items)
		{
			return items == null ? null : new Array((IEnumerable)items);
		}

		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				while (index >= InnerList.Count)
					InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		public int length
		{
			get { return InnerList.Count; }
			set
			{
				while (InnerList.Count < value)
					InnerList.Add(null);
				if (InnerList.Count > value)
					InnerList.RemoveRange(value, InnerList.Count - value);
			}
		}

		public int Add(object value)
		{
			return InnerList.Add(value);
		}

		public void AddRange(IEnumerable items)
		{
			foreach (object item in items)
				InnerList.Add(item);
		}

		public void Remove(object value)
		{
			InnerList.Remove(value);
		}

		public void remove(object value)
		{
			InnerList.Remove(value);
		}

		public void clear()
		{
			InnerList.Clear();
		}

		public void Insert(int index, object value)
		{
			InnerList.Insert(index, value);
		}

		public int IndexOf(object value)
		{
			return InnerList.IndexOf(value);
		}

		public bool Contains(object value)
		{
			return InnerList.Contains(value);
		}

		public int push(object value)
		{
			InnerList.Add(value);
			return InnerList.Count;
		}

		public int Push(object value)
		{
			return push(value);
		}

		public object pop()
		{
			if (InnerList.Count == 0)
				return null;
			object last = InnerList[InnerList.Count - 1];
			InnerList.RemoveAt(InnerList.Count - 1);
			return last;
		}

		public object Pop()
		{
			return pop();
		}

		public object shift()
		{
			if (InnerList.Count == 0)
				return null;
			object first = InnerList[0];
			InnerList.RemoveAt(0);
			return first;
		}

		public object Shift()
		{
			return shift();
		}

		public int unshift(params object[] values)
		{
			InnerList.InsertRange(0, values);
			return InnerList.Count;
		}

		public int Unshift(params object[] values)
		{
			return unshift(values);
		}

		// the compiled scripts' two-part form, unshift(item, new object[0]): the item, then the rest
		public int unshift(object value, object[] values)
		{
			InnerList.InsertRange(0, values);
			InnerList.Insert(0, value);
			return InnerList.Count;
		}

		// Removes count items at index, inserts the items given there, and returns what was removed.
		public Array splice(int index, int count, params object[] items)
		{
			count = Math.Max(0, Math.Min(count, InnerList.Count - index));
			Array removed = new Array(InnerList.GetRange(index, count));
			InnerList.RemoveRange(index, count);
			InnerList.InsertRange(index, items);
			return removed;
		}

		public Array Concat(ICollection items, params object[] more)
		{
			Array result = new Array((IEnumerable)InnerList);
			result.AddRange(items);
			foreach (object item in more)
				result.AddRange((IEnumerable)item);
			return result;
		}

		public void sort()
		{
			InnerList.Sort();
		}

		public void Sort()
		{
			InnerList.Sort();
		}

		public void sort(Comparison<object> comparison)
		{
			object[] items = InnerList.ToArray();
			System.Array.Sort(items, comparison);
			InnerList.Clear();
			InnerList.AddRange(items);
		}

		// Sorts by a UnityScript function that compares two items.
		public void sort(Boo.Lang.ICallable comparer)
		{
			sort((a, b) => Convert.ToInt32(comparer.Call(new object[] { a, b })));
		}

		public int Length
		{
			get { return InnerList.Count; }
		}

		public void Reverse()
		{
			InnerList.Reverse();
		}

		public System.Array ToBuiltin(Type type)
		{
			return InnerList.ToArray(type);
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value)
		{
			return (int)double.Parse(value, CultureInfo.InvariantCulture);
		}

		public static int parseInt(float value)
		{
			return (int)value;
		}

		public static int parseInt(double value)
		{
			return (int)value;
		}

		public static int parseInt(int value)
		{
			return value;
		}

		public static float parseFloat(string value)
		{
			return float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float parseFloat(float value)
		{
			return value;
		}

		public static float parseFloat(double value)
		{
			return (float)value;
		}

		public static float parseFloat(int value)
		{
			return value;
		}
	}

	// What a UnityScript for-in loop compiles to.
	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		public static IEnumerator GetEnumerator(object collection)
		{
			if (collection == null)
				return EmptyEnumerator;
			if (collection is IEnumerator)
				return (IEnumerator)collection;
			return ((IEnumerable)collection).GetEnumerator();
		}

		// Writes a changed loop value back; the collections the game loops over hold references,
		// so there is nothing to write back.
		public static void Update(IEnumerator enumerator, object newValue)
		{
		}
	}

	public static class Extensions
	{
		public static int get_length(this System.Array array)
		{
			return array.Length;
		}

		public static int get_length(this string text)
		{
			return text.Length;
		}
	}
}
