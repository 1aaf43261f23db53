/*
 * An interactable NPC that greets the player or asks for items, and trades its own inventory for
 * them once. When selected, it shows a greeting or a list of wanted items and turns to face that
 * player each frame. Deselection or a finished interaction clears the player and restores the look
 * direction captured in Init. Messages carry this object's instance ID, so a clear only removes a
 * message this NPC set.
 */
using UnityEngine;

public class NPC : CharacterControllerBase, IInteractable
{
    public ItemCount[] desiredItems;

    public string greeting_InRange = "Hello!";
    public string greeting_DefaultInteraction = "Good evening!";
	public string greeting_SwappedItems = "Thanks! Here you go";

    Vector3 defaultLookDir;

    Player interactionPlayer;

    public bool CanInteractWith(Player p)
    {
        return true;
    }

    public float InteractionRadius()
    {
        return 30;
    }

    public void ActivatePotentialInteraction(Player p)
    {
        if (desiredItems.Length == 0)
        {
            p.SetPlayerMessage(ProcessString(greeting_InRange), "(SPACE to interact)", GetInstanceID());
        }
        else
        {
            // With two entries named Rope x2 and Lamp x1, this gives the opening text, a line
            // break, then Rope(x2), Lamp(x1).
            string desiredItemsString = "Could you bring me: \n";

            for (int i = 0; i < desiredItems.Length; ++i)
            {
                if (desiredItems[i] != null)
                {
                    // Entries without a definition are left out of the text and logged.
                    ItemDefinition itemDef = ItemDefinitions.Instance().FindItemByID(desiredItems[i].itemID);
                    if (itemDef != null)
                    {
                        desiredItemsString += itemDef.readableName + "(x" + desiredItems[i].count + ")";
                        if(i < desiredItems.Length-1)
                        {
                            desiredItemsString += ", ";
                        }
                    }
                    else
                    {
                        Debug.LogWarning("NPC couldn't find item def in ItemDefinitions list: " + desiredItems[i].itemID);
                    }
                }
            }
            p.SetPlayerMessage(desiredItemsString, "(SPACE to trade)", GetInstanceID());
        }
        interactionPlayer = p;
    }

    public void DeactivatePotentialInteraction(Player p)
    {
        p.DisablePlayerMessage(GetInstanceID());
        myCharacter.SetDesiredLookDirection(defaultLookDir);
        interactionPlayer = null;
    }

    public void BeginInteraction(Player p)
    {
        CharacterInventory inv = p.character.myInventory;
        bool hadRequest = false;
        bool failed = false;
        for(int i = 0; i < desiredItems.Length; ++i)
        {
            // Any entry, even a null one, counts as a request; only non-null entries can fail the
            // check.
            hadRequest = true;
            if (desiredItems[i] != null)
            {
                // Fails if the player holds fewer than requested, for example one Rope against a
                // request for two.
                if (inv.ItemCount(desiredItems[i].itemID) < desiredItems[i].count)
                {
                    failed = true;
                }
            }
        }

        if (hadRequest)
        {
            if (failed)
            {
                p.SetPlayerMessage("You don't have what I need!", string.Empty, GetInstanceID());
            }
            else 
            {
                // give items
                CharacterInventory myInv = myCharacter.myInventory;
				if (myInv)
				{
					// Each stack's value is a count, so its key is given that many times.
					foreach (var stack in myInv.Items)
					{
						for (int i = 0; i < stack.Value; ++i)
						{
							p.character.TakeItem(stack.Key);
						}
					}
				}	
				
                // take items
                for(int i = 0; i < desiredItems.Length; ++i)
                {
                    if ( desiredItems[i] != null )
                    {
                        for(int j = 0; j < desiredItems[i].count; ++j)
                        {
                            p.character.RemoveItem(desiredItems[i].itemID);
                        }  
                    }
                }

                p.SetPlayerMessage(ProcessString(greeting_SwappedItems), string.Empty, GetInstanceID());
				
                // Emptying the list sends later interactions to the default greeting branch and
                // replaces the wanted-items text with the plain greeting on selection.
                desiredItems = new ItemCount[0];
            }
        }
        else
        {
            p.SetPlayerMessage(ProcessString(greeting_DefaultInteraction), string.Empty, GetInstanceID());
        }
        myCharacter.SetDesiredLookDirection(defaultLookDir);
        interactionPlayer = null;
    }

    public Vector3 InteractionOrigin()
    {
        return transform.position;
    }

    string ProcessString(string s)
    {
        // Inspector strings store a backslash and an n as two characters; this turns them into
        // real line breaks.
        return s.Replace("\\n", "\n");
    }

    protected override void Init()
    {
        base.Init();

        // Captured once so the NPC can turn back after facing the player.
        defaultLookDir = transform.forward;
    }

    private void Update()
    {
        if(interactionPlayer)
        {
            // Set only between selection and the end or loss of the interaction.
            myCharacter.SetDesiredLookDirection((interactionPlayer.transform.position - transform.position).normalized);
        }
    }
}
