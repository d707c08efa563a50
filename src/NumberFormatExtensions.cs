using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NumberFormatExtensions
{
	public static string FormatNumber(this int number, bool compact = false) { throw new NotImplementedException(); }
}
