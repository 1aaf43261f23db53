/*
 * Shows one line of the player's message in a Text. messageIndex 0 takes the main line and 1 the
 * secondary, as Player.SetPlayerMessage sends them. PlayerAssigned subscribes, and Awake blanks
 * the text first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PlayerMessage : MonoBehaviour 
{
	public Text textObj;
	public int messageIndex = 0;
	
    public void PlayerAssigned(Player p)
    {
        p.messageChangedDelegate += this.OnPlayerMessageChanged;
    }


	// Use this for initialization
	void Awake () 
	{
		textObj.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnPlayerMessageChanged(Player p, string message, int msgIndex)
	{
		if (textObj && msgIndex == messageIndex)
		{
			textObj.text = message;
		}
	}
}
