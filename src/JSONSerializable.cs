/*
 * Attribute that maps a property to a JSON key, with an option and, for containers, the element
 * type. CheckDeprecated walks a type's properties by reflection and matches their JSON names
 * against a dictionary of deprecated names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

class JsonSerializable: Attribute {
	
	internal readonly string name;
	internal readonly JsonOption option;
	internal readonly Type containerType;
	
	/// <summary>
	/// The one-argument form marks a plain value: option Simple and no container type.
	/// </summary>
	internal JsonSerializable(string name) {
		this.name = name;
		this.option = JsonOption.Simple;
		this.containerType = null;
	}

	internal JsonSerializable(string name, JsonOption option) {
		this.name = name;
		this.option = option;
		this.containerType = null;
	}	
	
	internal JsonSerializable(string name, JsonOption option, Type containerType) {
		this.name = name;
		this.option = option;
		this.containerType = containerType;
		if (option != JsonOption.Simple && containerType.IsPrimitive && containerType != typeof(String) && containerType != typeof(int)) {
		}
	}
	
	public static void CheckDeprecated(Type type, Dictionary<string, string> deprecated) {
		// NonPublic is included so private and internal properties are scanned too; static ones
		// are not.
		PropertyInfo[] propertyInfo = type.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
		foreach (PropertyInfo p in propertyInfo) {
			if (p.MemberType != System.Reflection.MemberTypes.Property)
				continue;
			
			JsonSerializable jsonSerializable = null;
			object[] objList = p.GetCustomAttributes(typeof(JsonSerializable), false);
			// Only the first JsonSerializable attribute on a property is used.
			foreach (JsonSerializable j in objList) {
				jsonSerializable = j;
				break;
			}
			
			if (jsonSerializable == null)
				continue;
			
			string jsonName = jsonSerializable.name;
			if (deprecated.ContainsKey(jsonName)) {
			}
		}
	}
}
