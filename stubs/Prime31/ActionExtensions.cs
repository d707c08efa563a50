// Prime31 stand-in: the plugins' fire() extensions, which raise an event only when it has handlers.
using System;

namespace Prime31
{
	public static class ActionExtensions
	{
		public static void fire(this Action handler)
		{
			if (handler != null)
			{
				handler();
			}
		}

		public static void fire<T>(this Action<T> handler, T param)
		{
			if (handler != null)
			{
				handler(param);
			}
		}
	}
}
