using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class DateHelper
{
	public static int GetDayID() { throw new NotImplementedException(); }
	public static int GetDayIDFromDate(DateTime date) { throw new NotImplementedException(); }
	public static int GetHourID() { throw new NotImplementedException(); }
	public static DateTime GetLocalTimeFromDayID(int dayID) { throw new NotImplementedException(); }
}
