using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.Reflection;

public static class JsonSerializer
{
	public static Hashtable ObjectToHashtable(object obj) { throw new NotImplementedException(); }
	public static T HashtableToObject<T>(Hashtable table) where T : new() { throw new NotImplementedException(); }
	public static List<T> ArrayListToGenericList<T>(ArrayList list) { throw new NotImplementedException(); }
	public static ArrayList GenericListToArrayList<T>(List<T> list) { throw new NotImplementedException(); }
	public static bool GetPropertyToTableEntry(object obj, PropertyInfo property, out object value) { throw new NotImplementedException(); }
	public static void SetPropertyFromTableEntry(object obj, PropertyInfo property, string value) { throw new NotImplementedException(); }
}
