/// <summary>
/// A sprite drawn as a pie slice; DeltaAngle is the slice's angle in degrees.
/// </summary>
public class UIPieSprite : UISprite
{
	private float deltaAngle;

	public float DeltaAngle
	{
		get { return this.deltaAngle; }
		set
		{
			if (this.deltaAngle != value)
			{
				this.deltaAngle = value;
				this.MarkAsChanged();
			}
		}
	}
}
