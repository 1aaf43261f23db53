using UnityEngine;
using System.Collections.Generic;

//small struct for defining the loadout of a character in unity
[System.Serializable]
public class ItemCount {
	public string itemID;
	public int count;
}

public class CharacterInventory : MonoBehaviour
{
	public ItemCount[] editorDefinedItems;

    //observer hook -> this is useful for subscribing to delegates from code ex: the UI
	public InventoryChangeListener OnInventoryChanged; 

	/// <summary>
	/// Only positive counts are kept. A missing key means zero.
	/// </summary>
	private Dictionary<string, int> itemCounts = new Dictionary<string, int>();

	//for non editor definition (the character spawner uses this instead)
	public Dictionary<string, int> Items { 
		get {
			return itemCounts;
		}
	}


    // initialize the inventory to the specific count we defined in editor.
	void Start()
	{
		for(int i = 0; i < editorDefinedItems.Length; i++) {
			// Entries with a repeated itemID overwrite earlier ones. Counts of zero or less are
			// stored as they are.
			itemCounts[editorDefinedItems[i].itemID] = editorDefinedItems[i].count;
		}
	}

    // Update is called once per frame
    void Update()
    {
        
    }

    public int ItemCount(string itemID) {
    	if(itemCounts.ContainsKey(itemID)) {
    		return itemCounts[itemID];
    	} else {
    		return 0;
    	}
    }

    public void AddItem(string itemID) {
    	
    	ItemDefinition def = ItemDefinitions.Instance().FindItemByID(itemID);
    	// Unknown IDs are not counted, and listeners are not notified.
    	if(def == null){
    		Debug.LogWarning("Couldn't find item def: " + itemID);
    		return;
    	}

		int count = 1;
    	if(itemCounts.ContainsKey(itemID)) {
    		count += itemCounts[itemID];
    	}
    	itemCounts[itemID] = count;

    	if(OnInventoryChanged != null) {
    		OnInventoryChanged(this);
    	}


    }

    public void RemoveItem(string itemID) {
        int count = 0;
        if(itemCounts.ContainsKey(itemID)) {
            count += itemCounts[itemID];
        }
        // An absent item becomes -1 and is then removed, so only the notification has an effect.
        itemCounts[itemID] = count - 1;

        if(itemCounts[itemID] <= 0) {
            itemCounts.Remove(itemID);
        }

        // Listeners are notified even when there was nothing to remove.
        if(OnInventoryChanged != null) {
            OnInventoryChanged(this);
        }
    }
    

}
