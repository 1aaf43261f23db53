/*
 * Mirrors the player's inventory as a list of UI entries under itemListParent, one per item type
 * with a positive count, in the inventory dictionary's order. PlayerAssigned subscribes to the
 * inventory's change event. On each change it walks the items and rebuilds any slot that is new,
 * empty or whose object name differs from the item ID. Leftover slots are then destroyed from the
 * end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_InventoryList : MonoBehaviour
{
    public Transform itemListParent;
    public GameObject inventoryEntryPrefab;
    /// <summary>
    /// Slot i holds the entry object for the i-th listed item; a null slot is waiting to be
    /// created.
    /// </summary>
    List<GameObject> inventoryIcons = new List<GameObject>();

    public void PlayerAssigned(Player p)
    {
        if (p.character && p.character.myInventory)
        {
            p.character.myInventory.OnInventoryChanged += OnInventoryChanged;
        }
    }
    
    void OnInventoryChanged(CharacterInventory inventory)
    {
        int curIconIndex = 0;
        Dictionary<string, int> items = inventory.Items;

        foreach (var item in items)
        {
            bool hasItem = item.Value > 0;
            if (hasItem)
            {
                int itemCount = item.Value;
                ItemDefinition itemDef = ItemDefinitions.Instance().FindItemByID(item.Key);
                // An item with no definition ends the update here, before leftover slots are
                // removed.
                if (itemDef == null )
                {
                    return;
                }

                bool iconIsDirty = false;
                if (inventoryIcons.Count <= curIconIndex)
                {
                    iconIsDirty = true;
                    // Adding a null grows the list so that SetupIcon can fill that index.
                    inventoryIcons.Add(null);
                }      
                else if (inventoryIcons[curIconIndex] == null || inventoryIcons[curIconIndex].name != itemDef.itemID)
                {
                    iconIsDirty = true;
                }

                if (iconIsDirty)
                {
                    // Destroying the old entry and nulling the slot makes SetupIcon create a fresh
                    // one.
                    if( inventoryIcons[curIconIndex] != null )
                    {
                        Destroy(inventoryIcons[curIconIndex]);
                        inventoryIcons[curIconIndex] = null;
                    }
                    GameObject itemObj = SpawnItemIconInstance(itemDef);
                    SetupIcon(curIconIndex, itemObj, itemCount);                       
                }
                                
                curIconIndex++;
            }
        }

        // For example, with three slots and two listed items the last slot is destroyed and
        // removed.
        while( inventoryIcons.Count > curIconIndex )
        {
            Destroy(inventoryIcons[inventoryIcons.Count - 1]);
            inventoryIcons.RemoveAt(inventoryIcons.Count - 1);
        }
    }

    GameObject SpawnItemIconInstance(ItemDefinition itemDef)
    {
        return Instantiate(itemDef.UIPrefab);
    }

    void SetupIcon(int slot, GameObject iconInstance, int itemCount)
    {
        if (inventoryIcons[slot] == null)
        {
            // Passing false keeps the prefab's local layout under the list parent.
            inventoryIcons[slot] = Instantiate(inventoryEntryPrefab);
            inventoryIcons[slot].transform.SetParent(itemListParent, false);
        }

        // iconRoot and label_Count are looked up by name among the entry's direct children; the
        // count label is optional.
        Transform iconRoot = inventoryIcons[slot].transform.FindChild("iconRoot");
        iconInstance.transform.SetParent(iconRoot, false);
        iconInstance.transform.localPosition = Vector3.zero;

        Transform labelCount = inventoryIcons[slot].transform.FindChild("label_Count");
        if (labelCount)
        {
            labelCount.gameObject.GetComponent<Text>().text = itemCount.ToString();
        }
    }


}
