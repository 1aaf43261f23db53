using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIScreenManager : MonoBehaviour 
{
	private static UIScreenManager instance;

	/// <summary>
	/// Key-value store pushes to every subscriber for every key; each subscriber must filter by key
	/// itself.
	/// </summary>
	public delegate void DataStoreUpdated(string key, object value );

	Player thePlayer;

    private Dictionary<string, System.Object> uiDataStore = new Dictionary<string, object>();
	DataStoreUpdated dataUpdatedCallbacks;

    private UI_Screen[] childrenScreens;


    public static UIScreenManager Instance()
    {
        // Null until this object's Awake runs; callers from other Awakes can see null.
        return instance;
    }

	// Use this for initialization
	void Awake () 
	{
		instance = this;

        // Cache all child UI Screens
        childrenScreens = GetComponentsInChildren<UI_Screen>(true);
	}


    // Notify all child screens of new state, to make the correct one visible
    public void NotifyGameStateChanged(GameState.CurrentGameState newState)
    {
        foreach(UI_Screen screen in childrenScreens)
        {
            screen.NotifyGameStateChanged(newState);
        }
    }

    // Button event listeners

    public void OnClick_Intro_Start()
	{
		GameState.Instance().SetState(GameState.CurrentGameState.Playing);
	}

	public void OnClick_GameOver_Restart()
	{
		// The first scene is the active one, as the others are loaded into it; it loads them anew.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void OnClick_Pause_Quit()
	{
		Debug.Log("Pause->Quit");
		GameState.Instance().DoQuit();
	}

	public void OnClick_Intro_Quit()
	{
		Debug.Log("Intro->Quit");
		GameState.Instance().DoQuit();
	}

	public void OnClick_GameOver_Quit()
	{
		Debug.Log("GameOver->Quit");
		GameState.Instance().DoQuit();
	}

	public void OnClick_Resume()
	{
		GameState.Instance().SetState(GameState.CurrentGameState.Playing);
	}

	// END button event listeners

	// Data Store interface - used to show generic data to any subscribed UI element

	public void UpdateData(string key, System.Object value )
	{
		uiDataStore[key] = value;
		if ( dataUpdatedCallbacks != null)
		{
			dataUpdatedCallbacks(key, value);
		}
	}

	public void SubscribeToDataUpdate( DataStoreUpdated dataChangedCallback, string dataKey )
	{
		// Every subscriber is invoked for every key update, regardless of the dataKey passed here.
		dataUpdatedCallbacks += dataChangedCallback;
		// A newly subscribed listener gets the current value at once if one exists, so late
		// subscribers don't miss it.
		if (uiDataStore.ContainsKey(dataKey))
		{
			dataChangedCallback(dataKey, uiDataStore[dataKey]);
		}
	}


	public void RegisterPlayer(Player p)
	{
		thePlayer = p;
		// DontRequireReceiver lets children without PlayerAssigned be skipped without error.
		BroadcastMessage("PlayerAssigned", p, SendMessageOptions.DontRequireReceiver);
	}
}
