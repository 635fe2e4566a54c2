/*
 * Loads per-level fail, quit and win counters and total play time from PlayerPrefs into static
 * fields, adds frame time to the play-time total every frame, and sends Unity Analytics custom
 * events. Because the fields are static, all instances and the static methods share one copy, and
 * Awake must fill the arrays before TallyData or GameOver can sum them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class AnalyticsTracker : MonoBehaviour 
{
	public static float totalPlayTime = 0f;
	public static int totalFails;
	public static int totalQuits;
	public static int totalWins;
	public static int[] fail;
	public static int[] quit;
	public static int[] won;
	private static string lvlName;

	/// <summary>
	/// Reads keys fail0 to fail15 and their quit and won partners; PlayerPrefs.GetInt returns 0 for
	/// a key never saved, so a first run starts every counter at zero.
	/// </summary>
	void Awake() {
		fail = new int[16];
		quit = new int[16];
		won = new int[16];
		for (int i = 0; i < 16; i++) {
			fail[i] = PlayerPrefs.GetInt("fail" + i);
			quit[i] = PlayerPrefs.GetInt("quit" + i);
			won[i] = PlayerPrefs.GetInt("won" + i);
			totalPlayTime = PlayerPrefs.GetFloat("TotalTime");
		}
	}

	void SavePlayTime() {
		PlayerPrefs.SetFloat("TotalTime", totalPlayTime);
	}

	/// <summary>
	/// A build index with no matching case leaves lvlName as the previous call set it, or null
	/// before any call.
	/// </summary>
	private static void SetLevelName(int buildIndex) {
		switch(buildIndex) {
			case 0: lvlName = "Basics"; break;
			case 1: lvlName = "Gravel Canyon"; break;
			case 2: lvlName = "Squirrel Valley"; break;
			case 3: lvlName = "Raptor Bay"; break;
			case 4: lvlName = "Nymm Mountain"; break;
			case 5: lvlName = "TK Reservoir"; break;
			case 6: lvlName = "Chard Wasteland"; break;
			case 7: lvlName = "Sheen River"; break;
			case 8: lvlName = "Seven Spirits Divide"; break;
			case 9: lvlName = "XXS Enclosure"; break;
			case 10: lvlName = "Griphyn Corners"; break;
			case 11: lvlName = "Shephard Wasteland"; break;
			case 12: lvlName = "Dwiggity Lakes"; break;
			case 13: lvlName = "Mason Plateau"; break;
			case 14: lvlName = "Lone Smoke Ridge"; break;
			case 15: lvlName = "Phantom Desert"; break;
			case 16: lvlName = "Spider Islands"; break;
			case 17: lvlName = "Badman Tundra"; break;
		}
	}

	/// <summary>
	/// Totals are reset and summed again on each call, so repeated calls don't double count; fail
	/// values 2 and 3 in two levels give totalFails 5.
	/// </summary>
	private static void TallyData() {
		totalFails = 0;
		totalQuits = 0;
		totalWins = 0;
		for (int i = 0; i < 16; i++) {
			totalFails += fail[i];
			totalQuits += quit[i];
			totalWins += won[i];
		}
	}

	/// <summary>
	/// Sends one custom event with the level name and match time; the name comes from SetLevelName
	/// through the shared static field.
	/// </summary>
	public static void TrackWin(int buildIndex, float time) {
		SetLevelName(buildIndex);
		string eventName = "Level Complete";
		IDictionary<string, object> eventValues 
			= new Dictionary<string, object>();
		eventValues.Add("Level Name", lvlName);
		eventValues.Add("Match Time", time);
		UnityAnalytics.CustomEvent(eventName, eventValues);
	}

	public static void GameOver() {
		TallyData();
		string eventName = "Game Solved";
		IDictionary<string, object> eventValues 
			= new Dictionary<string, object>();
		UnityAnalytics.CustomEvent(eventName, eventValues);
	}

	void Update() {
		totalPlayTime += Time.deltaTime;
	}
}
