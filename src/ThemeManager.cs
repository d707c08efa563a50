using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThemeManager
{
	public static ThemeManager Instance { get { throw new NotImplementedException(); } }

	public ThemeTypes CurrentTheme { get { throw new NotImplementedException(); } }
}
