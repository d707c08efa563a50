// DeltaDNA stand-in: the SDK's builder of product parameters (currencies and items) for purchase events.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class ProductBuilder
	{
		private readonly Dictionary<string, object> dict = new Dictionary<string, object>();

		public Dictionary<string, object> ToDictionary()
		{
			return this.dict;
		}
	}
}
