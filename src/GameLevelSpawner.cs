using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameLevelSpawner
{
	public GameLevelSpawner(Game game, GameElementDatabase elements, Level level, ModuleDatabase modules, Vector3 position, float minY, float maxY, float offset) { throw new NotImplementedException(); }

	public ModuleGameElementSpawner GameElementSpawner { get { throw new NotImplementedException(); } }
	public ModuleGameElementSpawner ModuleGameElementSpawner { get { throw new NotImplementedException(); } }
	public float BottomAnchor { get { throw new NotImplementedException(); } }
	public bool HasCurrentStartAnchor { get { throw new NotImplementedException(); } }
	public Vector3 CurrentStartAnchor { get { throw new NotImplementedException(); } }

	public void PushLevel(Level level, int modulesBeforeSwitch) { throw new NotImplementedException(); }
	public void PopLevel() { throw new NotImplementedException(); }
	public void Reset() { throw new NotImplementedException(); }
	public void Update(Camera camera, float currentPosition) { throw new NotImplementedException(); }
}
