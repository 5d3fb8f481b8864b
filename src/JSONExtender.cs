using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// Helpers over the values JSON.JsonDecode gives (Hashtable, ArrayList, double, string, bool), and JSON text of any object.
/// </summary>
public static class JSONExtender
{
	public static Hashtable GetHashtable(this Hashtable table, string key)
	{
		return table == null ? null : table[key] as Hashtable;
	}

	public static ArrayList GetArray(this Hashtable table, string key)
	{
		return table == null ? null : table[key] as ArrayList;
	}

	/// <summary>
	/// The value as text (numbers in invariant form), or null when the key is missing.
	/// </summary>
	public static string GetString(this Hashtable table, string key)
	{
		if (table == null) return null;
		return ToText(table[key]);
	}

	private static string ToText(object value)
	{
		if (value == null) return null;
		if (value is string) return (string)value;
		if (value is bool) return (bool)value ? "true" : "false";
		if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
		return value.ToString();
	}

	/// <summary>
	/// Russian form of the word for this number: one (1, 21), few (2-4, 22-24) or many (5-20, 25...).
	/// </summary>
	public static string Decline(this int number, string one, string few, string many)
	{
		int n = Math.Abs(number) % 100;
		if (n >= 11 && n <= 14) return many;
		switch (n % 10)
		{
			case 1: return one;
			case 2:
			case 3:
			case 4: return few;
			default: return many;
		}
	}

	/// <summary>
	/// Copies the values into the target's public fields and public setters; a key matches a member whose name is
	/// the same without underscores and case ("first_name" into firstName). Unknown keys are skipped.
	/// </summary>
	public static void LoadInto(this Hashtable table, object target)
	{
		if (table == null || target == null) return;

		var type = target.GetType();
		foreach (DictionaryEntry entry in table)
		{
			string key = Normalize(entry.Key.ToString());
			object value;

			var field = Array.Find(type.GetFields(BindingFlags.Instance | BindingFlags.Public), f => Normalize(f.Name) == key);
			if (field != null)
			{
				if (!field.IsInitOnly && TryConvert(entry.Value, field.FieldType, field.GetValue(target), out value))
					field.SetValue(target, value);
				continue;
			}

			var property = Array.Find(type.GetProperties(BindingFlags.Instance | BindingFlags.Public),
				p => Normalize(p.Name) == key && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0);
			if (property != null && TryConvert(entry.Value, property.PropertyType, property.CanRead ? property.GetValue(target, null) : null, out value))
				property.SetValue(target, value, null);
		}
	}

	private static string Normalize(string name)
	{
		return name.Replace("_", string.Empty).ToLowerInvariant();
	}

	private static bool TryConvert(object value, Type type, object current, out object result)
	{
		result = null;
		try
		{
			if (value == null)
				return !type.IsValueType;

			if (type.IsInstanceOfType(value))
			{
				result = value;
				return true;
			}
			if (type == typeof(string))
			{
				result = ToText(value);
				return true;
			}
			if (type == typeof(bool))
			{
				string text = ToText(value);
				double number;
				result = value is bool ? (bool)value
					: double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number != 0
					: string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
				return true;
			}
			if (type.IsEnum)
			{
				result = value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
				return true;
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				if (value is string && string.IsNullOrEmpty((string)value)) return false;
				object number = value is bool ? ((bool)value ? 1 : 0) : value;
				if (type != typeof(double) && type != typeof(float) && type != typeof(decimal))
					number = Math.Round(Convert.ToDouble(number, CultureInfo.InvariantCulture));
				result = Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
				return true;
			}
			if (value is Hashtable && !type.IsArray && !typeof(IEnumerable).IsAssignableFrom(type))
			{
				object nested = current ?? Activator.CreateInstance(type);
				((Hashtable)value).LoadInto(nested);
				result = nested;
				return true;
			}
			if (value is ArrayList)
			{
				var items = (ArrayList)value;
				Type elementType = type.IsArray ? type.GetElementType()
					: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0]
					: null;
				if (elementType == null) return false;

				IList list = type.IsArray ? Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Count; i++)
				{
					object item;
					TryConvert(items[i], elementType, null, out item);
					if (type.IsArray) list[i] = item;
					else list.Add(item);
				}
				result = list;
				return true;
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.Log("JSONExtender.LoadInto: " + type.Name + " from " + value + ": " + e.Message);
		}
		return false;
	}

	/// <summary>
	/// JSON text of a dictionary, list, string, number, bool, or any other object's public fields and properties;
	/// humanReadable indents it.
	/// </summary>
	public static string ToJSON(this object value, bool humanReadable)
	{
		var sb = new StringBuilder();
		Write(sb, value, humanReadable, 0);
		return sb.ToString();
	}

	private static void Write(StringBuilder sb, object value, bool indent, int depth)
	{
		if (value == null)
		{
			sb.Append("null");
		}
		else if (value is string || value is char || value is Enum)
		{
			WriteString(sb, value.ToString());
		}
		else if (value is bool)
		{
			sb.Append((bool)value ? "true" : "false");
		}
		else if (value is double || value is float)
		{
			double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			if (double.IsNaN(d) || double.IsInfinity(d)) sb.Append("null");
			else sb.Append(value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value.GetType().IsPrimitive || value is decimal)
		{
			sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary)
		{
			var members = new List<KeyValuePair<string, object>>();
			foreach (DictionaryEntry entry in (IDictionary)value)
				members.Add(new KeyValuePair<string, object>(entry.Key.ToString(), entry.Value));
			WriteObject(sb, members, indent, depth);
		}
		else if (value is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in (IEnumerable)value)
			{
				if (!first) sb.Append(',');
				first = false;
				NewLine(sb, indent, depth + 1);
				Write(sb, item, indent, depth + 1);
			}
			if (!first) NewLine(sb, indent, depth);
			sb.Append(']');
		}
		else
		{
			var members = new List<KeyValuePair<string, object>>();
			var type = value.GetType();
			foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				members.Add(new KeyValuePair<string, object>(field.Name, field.GetValue(value)));
			foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				if (property.CanRead && property.GetIndexParameters().Length == 0)
					members.Add(new KeyValuePair<string, object>(property.Name, property.GetValue(value, null)));
			}
			WriteObject(sb, members, indent, depth);
		}
	}

	private static void WriteObject(StringBuilder sb, List<KeyValuePair<string, object>> members, bool indent, int depth)
	{
		sb.Append('{');
		for (int i = 0; i < members.Count; i++)
		{
			if (i > 0) sb.Append(',');
			NewLine(sb, indent, depth + 1);
			WriteString(sb, members[i].Key);
			sb.Append(indent ? ": " : ":");
			Write(sb, members[i].Value, indent, depth + 1);
		}
		if (members.Count > 0) NewLine(sb, indent, depth);
		sb.Append('}');
	}

	private static void NewLine(StringBuilder sb, bool indent, int depth)
	{
		if (!indent) return;
		sb.Append('\n');
		sb.Append('\t', depth);
	}

	private static void WriteString(StringBuilder sb, string text)
	{
		sb.Append('"');
		foreach (char c in text)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ' || c > '~') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}
}
