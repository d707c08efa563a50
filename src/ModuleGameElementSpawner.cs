using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModuleGameElementSpawner
{
	public class ModuleInfo
	{
		public Module module;
		public Vector3 position;
	}

	public bool DrawBoxes;
	public bool Visible;
	public Vector2 MinMaxAdjust;

	public Vector3 SpawnedPosition { get { throw new NotImplementedException(); } }
	public Module CurrentModule { get { throw new NotImplementedException(); } }
	public ModuleInfo CurrentModuleInfo { get { throw new NotImplementedException(); } }
	public BetterList<GameElementTraits> SpawnedElements { get { throw new NotImplementedException(); } }

	public void SetYSpawnPosition(float y) { throw new NotImplementedException(); }
	public void Clear(Vector3 position) { throw new NotImplementedException(); }
	public void ClearWithDefaultLocation() { throw new NotImplementedException(); }
}
