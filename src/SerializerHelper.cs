/// <summary>
/// Hands an element's stored values back in the order they were written.
/// </summary>
public class SerializerHelper
{
	private float[] data;
	private int index;

	public SerializerHelper(float[] data)
	{
		this.data = data;
	}

	public int LoadInt()
	{
		return (int)this.data[this.index++];
	}

	public float LoadFloat()
	{
		return this.data[this.index++];
	}
}
