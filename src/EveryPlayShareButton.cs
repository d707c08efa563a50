using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EveryPlayShareButton : MonoBehaviour
{
	public void Initialize(Game game) { throw new NotImplementedException(); }
	public void Refresh(Func<Action<bool>, IEnumerator> share) { throw new NotImplementedException(); }
}
