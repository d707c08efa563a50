/*
 * Show and Hide return enumerators, so callers can run them over several frames.
 */
using System.Collections;

public interface IAdProviderInputBlocker
{
	IEnumerator Show();

	IEnumerator Hide();
}
