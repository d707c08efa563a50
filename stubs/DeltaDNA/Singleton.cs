// DeltaDNA stand-in: the SDK's single-instance base; the first use of Instance creates the one T.
namespace DeltaDNA
{
	public class Singleton<T> where T : class, new()
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new T();
				}
				return instance;
			}
		}
	}
}
