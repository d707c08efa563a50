using System.Collections;

public static class FacebookUtils
{
	/// <summary>
	/// Logs in if needed, registers the Facebook user with the cloud server, and gives what a
	/// logged-in player gets.
	/// </summary>
	public static IEnumerator EnsureLoggedInAndUserRegistered(Game game, FacebookClient facebookClient, CloudClient cloudClient)
	{
		if (!facebookClient.IsSessionValid)
		{
			yield return facebookClient.Login();
			if (!facebookClient.IsSessionValid)
			{
				yield break;
			}
		}
		
		if (!cloudClient.HasValidUser)
		{
			yield return cloudClient.UpdateRegistrationCr();
		}
		
		game.Director.EnsureLoggedInItemsAreGiven(true);
		game.Director.UserSettings.Save();
	}
}
