/*
 * Wraps the tournament requests as coroutines. Each one checks for a registered user, yields on a
 * CloudInterface request that fills a response object, and then calls the callback exactly once.
 * Nothing is sent until the caller runs the returned enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's cloud client: registration from the base, and the weekly tournament among friends.
/// Each call reports the error (null on success), the answer, the tournament id, the seconds the
/// tournament has left and the UTC time the answer arrived.
/// </summary>
public class CloudClient : CloudClientBase
{
	public CloudClient(FacebookClient facebookClient) : base(facebookClient)
	{
		// DeviceId is created and saved on first use, so this device keeps the same id across
		// restarts.
		this.CloudInterface = new CloudInterface(Constants.CLOUD_HOST, Constants.BUNDLE_IDENTIFIER, SystemInfoHelper.BundleVersion, Constants.CLOUD_SHARED_SECRET, DeviceId, "production");
	}

	public IEnumerator SubmitScore(int score, int videoId, Action<object, CloudScore, int, int, DateTime> callback)
	{
		if (!this.HasValidUser)
		{
			// Without a registered user, no request is sent; the callback gets "No user", a null
			// result and zeros.
			callback("No user", null, 0, 0, DateTime.UtcNow);
			yield break;
		}
		
		CloudInterface.TournamentSubmitScoreResponse response = new CloudInterface.TournamentSubmitScoreResponse();
		// Yielding waits until the request finishes, so the response fields are set before they
		// are read.
		yield return this.CloudInterface.TournamentSubmitScore(this.CachedMe.CloudId, score, videoId, response);
		if (response.error != null)
		{
			// On failure, the callback gets the error with a null score and zero tournament id and
			// seconds.
			callback(response.error, null, 0, 0, DateTime.UtcNow);
		}
		else
		{
			callback(null, response.Score, response.TournamentId, response.TournamentEndsInSeconds, DateTime.UtcNow);
		}
	}

	public IEnumerator GetScores(Action<object, List<CloudScore>, int, int, DateTime> callback)
	{
		// Both public methods share one body; the flag picks TournamentGetLastScores or
		// TournamentGetScores.
		return this.GetScores(false, callback);
	}

	public IEnumerator GetLastScores(Action<object, List<CloudScore>, int, int, DateTime> callback)
	{
		return this.GetScores(true, callback);
	}

	private IEnumerator GetScores(bool last, Action<object, List<CloudScore>, int, int, DateTime> callback)
	{
		if (!this.HasValidUser)
		{
			callback("No user", null, 0, 0, DateTime.UtcNow);
			yield break;
		}
		
		CloudInterface.TournamentGetScoresResponse response = new CloudInterface.TournamentGetScoresResponse();
		yield return last
			? this.CloudInterface.TournamentGetLastScores(this.CachedMe.CloudId, response)
			: this.CloudInterface.TournamentGetScores(this.CachedMe.CloudId, response);
		if (response.error != null)
		{
			callback(response.error, null, 0, 0, DateTime.UtcNow);
		}
		else
		{
			callback(null, response.Scores, response.TournamentId, response.TournamentEndsInSeconds, DateTime.UtcNow);
		}
	}
}
