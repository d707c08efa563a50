using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationPlayer : MonoBehaviour
{
	public float TimeScale { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public AnimationDatabase.AnimationEntry CurrentAnimation { get { throw new NotImplementedException(); } }
	public AnimationDatabase.AnimationEntry GetAnimation(string name) { throw new NotImplementedException(); }
	public void Play(AnimationDatabase.AnimationEntry entry, bool loop, float crossFade = 0f, bool queue = false) { throw new NotImplementedException(); }
}
