// Unity engine stand-in: a text file in Resources, read whole as Resources.Load<TextAsset> gives it.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}
}
