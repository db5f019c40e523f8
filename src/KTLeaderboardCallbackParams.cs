/*
 * Decodes a JSON leaderboard callback into public fields. The "what" number selects the event, and
 * only a score report is unpacked. A report fills either the board id or an error from "params",
 * then the id, score and tag from "requestInfo"; other events leave those fields at their
 * defaults.
 */
using UnityEngine;
using System.Collections;

public class KTLeaderboardCallbackParams {
	public enum KTLeaderboardEvent
	{
		KTPlayLeaderboardEventFriendsLeaderboard = 300,
		KTPlayLeaderboardEventGlobalLeaderboard = 301,
		KTPlayLeaderboardEventReportScore = 302,

		KTPlayLeaderboardEventLastFriendsLeaderboard = 303,
		KTPlayLeaderboardEventLastGlobalLeaderboard = 304
	}
	
	public KTLeaderboardEvent leaderboardEventResult;
	public KTError reportScoreLeaderboardError;

	public string leaderboardId;
	public double score;
	public string scoreTag;
	public KTError playError;
	
	/// <summary>
	/// Parsing runs at construction, so the fields are filled once the object exists.
	/// </summary>
	public KTLeaderboardCallbackParams(string s)
	{
		ParseFromString(s);
	}

	private const string KEY_WHAT = "what";
	private const string KEY_PARAMS = "params";
	private const string KEY_REQINFO = "requestInfo";
	public void ParseFromString(string s)
	{
		Hashtable nfo = (Hashtable)KTPlaySDKJson.KTJSON.jsonDecode(s);
		if (nfo[KEY_WHAT] != null)
		{
			// Decoded JSON numbers are boxed doubles, so the value is unboxed as double and then
			// narrowed to int; for example, 302.0 gives ReportScore.
			leaderboardEventResult = (KTLeaderboardEvent)(int)(double)nfo[KEY_WHAT];
			switch(leaderboardEventResult)
			{
			    case KTLeaderboardEvent.KTPlayLeaderboardEventReportScore:
				    Hashtable reportScoreResult = (Hashtable)nfo[KEY_PARAMS];
				    if (reportScoreResult["error_code"] == null) {
					    leaderboardId = (string)reportScoreResult["leaderboardId"];
				    }
				    else {
					    reportScoreLeaderboardError = new KTError(reportScoreResult);
				    }

				    // When present, requestInfo's leaderboardId replaces the one taken from
				    // params, even after an error.
				    if(nfo[KEY_REQINFO] != null)
				    {
					    Hashtable reqInfo = (Hashtable)nfo[KEY_REQINFO];
					    leaderboardId = (string)reqInfo["leaderboardId"];
					    score = (double)reqInfo["score"];
					    scoreTag = (string)reqInfo["scoreTag"];
				    }
				    break;
			    case KTLeaderboardEvent.KTPlayLeaderboardEventFriendsLeaderboard:
			    case KTLeaderboardEvent.KTPlayLeaderboardEventGlobalLeaderboard:
			    case KTLeaderboardEvent.KTPlayLeaderboardEventLastGlobalLeaderboard:
			    case KTLeaderboardEvent.KTPlayLeaderboardEventLastFriendsLeaderboard:
				    break;
			}
		}
	}
}
