/*
 * Contract for objects a Player can interact with, covering reach, highlighting and starting
 * interaction.
 */
using UnityEngine;

public interface IInteractable
{
	bool CanInteractWith(Player p);
	float InteractionRadius();
	void ActivatePotentialInteraction(Player p);
	void DeactivatePotentialInteraction(Player p);
	void BeginInteraction(Player p);
	Vector3 InteractionOrigin();
}
