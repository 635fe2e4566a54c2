/*
 * Plays numbered voice lines one at a time. Any code calls the static Say to queue a number, and
 * each frame Update plays the oldest queued line, drops it and mutes itself for 3 seconds. The
 * queue is static and shared, and every Awake replaces it with an empty list, discarding pending
 * lines; Say does nothing until some VoiceManager has run Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoiceManager : MonoBehaviour {
	//VARIABLES

	// audio sources
	public AudioClip BOAcquired;
	public AudioClip BODestroyed;
	public AudioClip ROAcquired;
	public AudioClip RODestroyed;
	public AudioClip BBUnderAttack;
	public AudioClip BBCritical;
	public AudioClip RBUnderAttack;
	public AudioClip RBCritical;
	public AudioClip BSUp;
	public AudioClip BSDown;
	public AudioClip RSUp;
	public AudioClip RSDown;

	//ASSAULT VERSIONS
	public AudioClip AllAttackBase;
	public AudioClip AllAttackGen;
	public AudioClip AllDefendBase;
	public AudioClip AllDefendGen;

	//IN ASSAULT
	public AudioClip AttackBase;
	public AudioClip AttackGen;
	public AudioClip DefendBase;
	public AudioClip DefendGen;

	//backloggery
	private static List<int> Backlog;

	/// <summary>
	/// Set after each line is spoken and cleared by Unmute 3 s later; while it is set, the queue
	/// waits.
	/// </summary>
	private bool muteSpeech;

	// AWAKE

	void Awake () {

		// Creates the shared queue; lines still queued from an earlier instance are dropped here.
		Backlog = new List<int>();

	}
	
	// UPDATE
	
	void Update () {

		if (muteSpeech) 
		{
			return;
		}

		if (Backlog == null)
		{
			return;
		}

		//dont let there be too many says backlogged
		while (Backlog.Count > 5) 
		{
			// Keeps the five oldest entries and removes newer ones; with eight queued, entries six
			// to eight are dropped.
			Backlog.RemoveAt(5);
		}

		if (Backlog.Count > 0)
		{
			Speak(Backlog[0]);
			Backlog.RemoveAt(0);

			muteSpeech = true;

			// Invoke runs Unmute once after 3 s, so spoken lines start at least 3 s apart.
			Invoke ("Unmute", 3.0f);
		}
	}

	//FUNCTIONS
	
	public static void Say (int n) {

		// The same number queued twice is played twice.
		if (Backlog == null)
		{
			return;
		}

		Backlog.Add(n);

	}

	void Unmute() {
		muteSpeech = false;
	}

	// private functions

	void Speak (int x) {
		// Numbers 1 to 20 each select one clip, played at the origin at Stats.voiceVolume; any
		// other number plays nothing but still triggers the 3 s mute.
		switch (x) {
		case (1):
		{
			AudioSource.PlayClipAtPoint(BOAcquired, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (2):
		{
			AudioSource.PlayClipAtPoint(BODestroyed, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (3):
		{
			AudioSource.PlayClipAtPoint(ROAcquired, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (4):
		{
			AudioSource.PlayClipAtPoint(RODestroyed, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (5):
		{
			AudioSource.PlayClipAtPoint(BBUnderAttack, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (6):
		{
			AudioSource.PlayClipAtPoint(BBCritical, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (7):
		{
			AudioSource.PlayClipAtPoint(RBUnderAttack, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (8):
		{
			AudioSource.PlayClipAtPoint(RBCritical, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (9):
		{
			AudioSource.PlayClipAtPoint(BSUp, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (10):
		{
			AudioSource.PlayClipAtPoint(BSDown, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (11):
		{
			AudioSource.PlayClipAtPoint(RSUp, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (12):
		{
			AudioSource.PlayClipAtPoint(RSDown, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (13):
		{
			AudioSource.PlayClipAtPoint(AllAttackBase, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (14):
		{
			AudioSource.PlayClipAtPoint(AllAttackGen, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (15):
		{
			AudioSource.PlayClipAtPoint(AllDefendBase, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (16):
		{
			AudioSource.PlayClipAtPoint(AllDefendGen, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (17):
		{
			AudioSource.PlayClipAtPoint(AttackBase, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (18):
		{
			AudioSource.PlayClipAtPoint(AttackGen, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (19):
		{
			AudioSource.PlayClipAtPoint(DefendBase, Vector3.zero, Stats.voiceVolume);
			break;
		}
		case (20):
		{
			AudioSource.PlayClipAtPoint(DefendGen, Vector3.zero, Stats.voiceVolume);
			break;
		}
		default:
		{
			break;
		}
		}
	}
}
