using UnityEngine;
using UnityEngine.UI;

public class UI_HealthDisplay : MonoBehaviour 
{
	
	/// <summary>
	/// Shows the current health at once, then updates on each damage notification.
	/// </summary>
	public void PlayerAssigned(Player p)
	{
		p.healthChangedDelegate += OnCharacterHealthChanged;
		OnCharacterHealthChanged(p.character);
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnCharacterHealthChanged(Character c)
	{
		// Looked up on each update; requires a Text component on the same object.
		Text textComp = GetComponent<Text>();
		textComp.text = "Health: " + c.GetHealth();
	}
}
