/*
 * A singleton that persists across scenes, which game code calls to report session, pause, quit,
 * menu and score events. Each method builds a CompletableTrace or AlternativeTrace, using a fixed
 * identifier or the caller's, and hands it to the TrackerWrapper fetched in Awake. Callers reach
 * it through the static Instance.
 */
using UnityEngine;

public class NSTrace : MonoBehaviour
{
	public static NSTrace Instance;

	private bool _paused;
	private TrackerWrapper _tracker;

	void Awake()
	{
		_tracker = TrackerWrapper.Instance();
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			// Any later copy destroys its own GameObject, which leaves Instance pointing at the
			// first copy.
			Destroy(gameObject);
		}
 
		// Ceci va informer Unity de ne pas détruire cet objet, quand on change de scene
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
	}

	public void GameSessionStart()
	{
		_tracker.Track(new CompletableTrace(CompletableTrace.Action.Initialization, "SessionStart", string.Empty));
		Debug.Log("Session start trace sent");
	}

	public void GameSessionEnd()
	{
		_tracker.Track(new CompletableTrace(CompletableTrace.Action.Completion, "SessionEnd", string.Empty));
	}
	
	public void PauseStart(string sceneName)
	{
		_tracker.Track(new CompletableTrace(CompletableTrace.Action.Initialization, "PauseStart", sceneName));
	}

	public void PauseEnd(string sceneName)
	{
		_tracker.Track(new CompletableTrace(CompletableTrace.Action.Completion, "PauseEnd", sceneName));
	}

	public void ExitGame(string sceneName)
	{
		_tracker.Track(new CompletableTrace(CompletableTrace.Action.Completion, "Quit", sceneName));
	}

	/// <summary>
	/// The value defaults to "1" when the caller gives none.
	/// </summary>
	public void MenuChoice(string objectId, string value = "1")
	{
		_tracker.Track(new AlternativeTrace(AlternativeTrace.Action.Selection, objectId, value));
	}

	public void PositionScore(string objectId, string value)
	{
		_tracker.Track(new CompletableTrace(CompletableTrace.Action.Completion, objectId, value));
	}
	public void SessionProgression(string progressionValue)
	{
		_tracker.Track(new CompletableTrace(CompletableTrace.Action.Progression, "SessionProgression", progressionValue));
	}
}
