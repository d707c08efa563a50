using UnityEngine;

/// <summary>
/// The streak behind a flying skater.
/// </summary>
public class TrailEffect : MonoBehaviour
{
	public void TurnOn()
	{
		this.gameObject.SetActive(true);
	}

	public void TurnOff()
	{
		this.gameObject.SetActive(false);
	}
}
