/*
 * Scene-wide table of item definitions, found with FindObjectOfType on the first Instance call and
 * cached.
 */
using UnityEngine;

public class ItemDefinitions : MonoBehaviour
{
    static ItemDefinitions instance;

    public ItemDefinition[] items;

    public static ItemDefinitions Instance()
    {
        if(!instance)
        {
            instance = FindObjectOfType<ItemDefinitions>();
        }
        return instance;
    }


    /// <summary>
    /// Linear search that skips empty slots and returns the first match, or null when no ID
    /// matches.
    /// </summary>
    public ItemDefinition FindItemByID( string ID )
    {
        for(int i = 0; i < items.Length; ++i )
        {
            if ( items[i] != null && items[i].itemID == ID )
            {
                return items[i];
            }
        }
        return null;
    }
}
