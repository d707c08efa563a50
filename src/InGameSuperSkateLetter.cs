using UnityEngine;

/// <summary>
/// One letter of the super skate word in the run's view, lit when collected.
/// </summary>
public class InGameSuperSkateLetter : MonoBehaviour
{
	public UIContainer container;
	public UILabel label;
	public GameObject litPivot;
	public ParticleSystem particle;

	public bool IsActive
	{
		get { return this.litPivot.activeSelf; }
		set { this.litPivot.SetActive(value); }
	}

	public bool ParticleEnabled
	{
		get { return this.particle.gameObject.activeSelf; }
		set { this.particle.gameObject.SetActive(value); }
	}

	public void SetLetter(string letter)
	{
		this.label.text = letter;
	}
}
