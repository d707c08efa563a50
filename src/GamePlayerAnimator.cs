using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayerAnimator : MonoBehaviour
{
	public void GameStarted(Game game) { throw new NotImplementedException(); }
	public void BeginSuperSkate(Func<bool> keepFlying, float duration) { throw new NotImplementedException(); }
	public void EndSuperSkate(Func<bool> keepFalling) { throw new NotImplementedException(); }
}
