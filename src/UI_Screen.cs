using UnityEngine;

public class UI_Screen : MonoBehaviour 
{
	// specifies which state this screen should be visible in
    public GameState.CurrentGameState showForState = GameState.CurrentGameState.Uninitialized;

	// Use this for initialization
	void Start () 
	{
	
	}
	
    public void NotifyGameStateChanged(GameState.CurrentGameState newState)
    {
        // Deactivates the whole object, so its own Update and coroutines stop while hidden.
        gameObject.SetActive(newState == showForState);
    }
}
