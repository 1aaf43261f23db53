/*
 * Holds the game's current state and applies what each change needs. SetState tells
 * UIScreenManager of every real change so the matching screen shows. It pauses by setting
 * Time.timeScale to 0 on entering Paused and back to 1 on leaving it.
 */
using UnityEngine;

public class GameState : MonoBehaviour 
{
	public enum CurrentGameState
	{
		Uninitialized,
		Intro,
		Playing,
		Paused,
		GameOver
	}; 

	private static GameState m_Singleton;

	private CurrentGameState currentState = CurrentGameState.Uninitialized;


	public static GameState Instance()
	{
		if (m_Singleton == null)
		{
			m_Singleton = FindObjectOfType<GameState>();
		}

		return m_Singleton;
	}

	public CurrentGameState GetState()
	{
		return currentState;
	}

	public void SetState(CurrentGameState newState)
	{
		CurrentGameState oldState = currentState;
		currentState = newState;

		// Setting the same state again skips the notification and the timeScale changes.
		if(newState != oldState)
		{
			UIScreenManager.Instance().NotifyGameStateChanged(newState);

			switch(oldState)
			{
				case CurrentGameState.Paused:
					SetPaused(false);
					break;

				default:
					break;
			}

			switch(newState)
			{
				case CurrentGameState.Paused:
					SetPaused(true);
					break;

				default:
					break;
			}
		}
	}

	// Use this for initialization
	void Awake () 
	{
		// Uninitialized differs from Intro, so this notifies UIScreenManager, whose instance must
		// already be set by its own Awake.
		SetState(CurrentGameState.Intro);
	}

	void Update ()
	{
		// Escape pauses the game while it is played; the Paused screen's Resume goes back.
		if (currentState == CurrentGameState.Playing && Input.GetKeyDown(KeyCode.Escape))
		{
			SetState(CurrentGameState.Paused);
		}
	}

	void SetPaused(bool paused)
	{
		if (paused)
		{
			Time.timeScale = 0.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}

	public void DoQuit()
	{
		Debug.Log("Quitting...");
		Application.Quit();
	}
}
