/*
 * A test interactable that any player can use within 10 units of its own position. It only logs
 * when it becomes the player's selected interaction, when it stops being selected, and when
 * interaction begins.
 */
using UnityEngine;

public class InteractableTest : MonoBehaviour, IInteractable
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public bool CanInteractWith(Player p)
	{
	    return true;
	}

	public float InteractionRadius()
	{
	    return 10;
	}
	
	public void ActivatePotentialInteraction(Player p)
	{
	    Debug.Log("ActivatePotentialInteraction" + name);
	}

	public void DeactivatePotentialInteraction(Player p)
	{
	    Debug.Log("DeactivatePotentialInteraction" + name);
	}

	public void BeginInteraction(Player p)
	{
	    Debug.Log("Begin interaction.");
	}

	public Vector3 InteractionOrigin()
	{
	    return transform.position;
	}
}
