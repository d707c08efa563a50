using System;
using System.Collections.Generic;
using Prime31;



public class TwitterNativeManager : AbstractManager
{
	public TwitterNativeManager()
	{}
	
	static TwitterNativeManager()
	{
		AbstractManager.initialize( typeof( TwitterNativeManager ) );
	}

	#region events
	
	/// <summary>
	/// Fired at the end of the tweet to indicate the result of the composer.
	/// </summary>
	public static event Action<int> tweetComposerHiddenEvent;
	
	/// <summary>
	/// Fired with the result of the usernames request.
	/// </summary>
	public static event Action<bool,List<string>> twitterUsernamesResultEvent;
	
	#endregion

	#region native callbacks

	/// <summary>
	/// int.Parse throws if the native side sends a non-numeric code.
	/// </summary>
	public void TweetComposerHidden( string resultCode )
	{
		if( tweetComposerHiddenEvent != null )
			tweetComposerHiddenEvent( int.Parse( resultCode ) );
	}
	
	
	/// <summary>
	/// Nothing is parsed when nobody listens. Null or empty json still fires, with false and an
	/// empty list.
	/// </summary>
	public void TwitterUsersnamesResult( string json )
	{
		if( twitterUsernamesResultEvent != null )
		{
			var denied = false;
			var usernames = new List<string>();
			if( !string.IsNullOrEmpty( json ) )
			{
				var hash = json.hashtableFromJson();
				if( hash.ContainsKey( "granted" ) )
					denied = !(bool)hash["granted"];
				// The cast throws if "usernames" is present but not a JSON array.
				if( hash.ContainsKey( "usernames" ) )
					usernames = JsonSerializer.ArrayListToGenericList<string>( (System.Collections.ArrayList)hash["usernames"] );
			}
	
			// fire the event
			twitterUsernamesResultEvent( denied, usernames );
		}
	}

	#endregion
}
