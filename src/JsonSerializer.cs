/*
 * Writing goes through ToTableEntry, which recurses into dictionaries, lists and nested objects.
 * Reading goes through FromTableEntry, which picks a conversion by the target type and hands
 * nested objects back to Fill. Fill and ObjectToHashtable only look at properties that carry
 * JsonSerializable. Each such property is matched to a table key by the attribute's name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Maps the JsonSerializable properties of an object to and from the Hashtable and ArrayList form
/// that MiniJSON reads and writes. Enums are written by name and dates in round-trip form. An
/// Embedded value is read into the object the property already holds.
/// </summary>
public static class JsonSerializer
{
	/// <summary>
	/// Non-public properties are included, so private attributed properties are written and read
	/// too; static ones are not.
	/// </summary>
	private const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	public static Hashtable ObjectToHashtable(object obj)
	{
		Hashtable table = new Hashtable();
		foreach (PropertyInfo property in obj.GetType().GetProperties(Flags))
		{
			JsonSerializable attribute = GetAttribute(property);
			if (attribute != null)
			{
				// A null property value is stored as a null entry, and Fill skips it on reading.
				table[attribute.name] = ToTableEntry(property.GetValue(obj, null));
			}
		}
		return table;
	}

	/// <summary>
	/// A null table, as from text that is not a JSON object, gives null.
	/// </summary>
	public static T HashtableToObject<T>(Hashtable table) where T : new()
	{
		if (table == null)
		{
			return default(T);
		}
		T obj = new T();
		Fill(obj, table);
		return obj;
	}

	public static List<T> ArrayListToGenericList<T>(ArrayList list)
	{
		return (List<T>)FromTableEntry(list, typeof(List<T>), null);
	}

	public static ArrayList GenericListToArrayList<T>(List<T> list)
	{
		return (ArrayList)ToTableEntry(list);
	}

	public static bool GetPropertyToTableEntry(object obj, PropertyInfo property, out object value)
	{
		// A write-only property gives a null value and false.
		value = property.CanRead ? ToTableEntry(property.GetValue(obj, null)) : null;
		return property.CanRead;
	}

	public static void SetPropertyFromTableEntry(object obj, PropertyInfo property, string value)
	{
		// The string is converted to the property's type; for an enum, the name is parsed ignoring
		// case.
		property.SetValue(obj, FromTableEntry(value, property.PropertyType, null), null);
	}

	private static JsonSerializable GetAttribute(PropertyInfo property)
	{
		object[] attributes = property.GetCustomAttributes(typeof(JsonSerializable), true);
		// Only the first attribute counts, and inherited attributes are included.
		return attributes.Length > 0 ? (JsonSerializable)attributes[0] : null;
	}

	private static void Fill(object obj, Hashtable table)
	{
		foreach (PropertyInfo property in obj.GetType().GetProperties(Flags))
		{
			JsonSerializable attribute = GetAttribute(property);
			// A missing or null key leaves the property as the constructor set it.
			if (attribute == null || table[attribute.name] == null)
			{
				continue;
			}
			object existing = attribute.option == JsonOption.Embedded ? property.GetValue(obj, null) : null;
			object value = FromTableEntry(table[attribute.name], property.PropertyType, existing);
			// An embedded object filled in place comes back as the same instance, so no setter is
			// called for it.
			if (value != existing)
			{
				// Asked on the declaring type, so a private setter of a base class is found too.
				property.DeclaringType.GetProperty(property.Name, Flags).SetValue(obj, value, null);
			}
		}
	}

	private static object ToTableEntry(object value)
	{
		if (value == null || value is string || value is bool || value.GetType().IsPrimitive)
		{
			return value;
		}
		if (value is Enum)
		{
			return value.ToString();
		}
		if (value is DateTime)
		{
			// The "o" format keeps the ticks and kind, which the RoundtripKind parse in
			// FromTableEntry restores.
			return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
		}
		IDictionary dictionary = value as IDictionary;
		if (dictionary != null)
		{
			Hashtable table = new Hashtable();
			foreach (DictionaryEntry entry in dictionary)
			{
				// Keys become strings, as JSON object keys must be.
				table[entry.Key.ToString()] = ToTableEntry(entry.Value);
			}
			return table;
		}
		IList list = value as IList;
		if (list != null)
		{
			ArrayList array = new ArrayList();
			foreach (object item in list)
			{
				array.Add(ToTableEntry(item));
			}
			return array;
		}
		// Any other object becomes a nested table of its own attributed properties.
		return ObjectToHashtable(value);
	}

	private static object FromTableEntry(object entry, Type type, object existing)
	{
		if (type.IsEnum)
		{
			// Accepts a name in any case or a number, so "coins" matches a value named Coins.
			return entry is string ? Enum.Parse(type, (string)entry, true) : Enum.ToObject(type, Convert.ToInt64(entry, CultureInfo.InvariantCulture));
		}
		if (type == typeof(DateTime))
		{
			return DateTime.Parse((string)entry, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
		if (type == typeof(string) || type.IsPrimitive)
		{
			// Also converts between numeric types, so a double 3.0 read into an int property gives
			// 3.
			return Convert.ChangeType(entry, type, CultureInfo.InvariantCulture);
		}
		if (typeof(IDictionary).IsAssignableFrom(type))
		{
			// Needs a parameterless constructor. Keys are copied as the table holds them, and
			// values are converted to the second generic argument.
			IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
			foreach (DictionaryEntry item in (Hashtable)entry)
			{
				dictionary[item.Key] = FromTableEntry(item.Value, type.GetGenericArguments()[1], null);
			}
			return dictionary;
		}
		if (typeof(IList).IsAssignableFrom(type))
		{
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object item in (ArrayList)entry)
			{
				// Items are converted to the list's first generic argument.
				list.Add(FromTableEntry(item, type.GetGenericArguments()[0], null));
			}
			return list;
		}
		// The true argument allows a private parameterless constructor; an Embedded property's
		// current object is reused instead.
		object obj = existing ?? Activator.CreateInstance(type, true);
		Fill(obj, (Hashtable)entry);
		return obj;
	}
}
