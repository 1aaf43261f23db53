using UnityEngine;

[System.Serializable]
public class ItemDefinition
{
    public string itemID;               // used for code lookup
    public string readableName;

    public GameObject spawnPrefab;      // loaded when the item spawns in a level/container
    public GameObject UIPrefab;         // icon, for things like inventory
    public GameObject weaponPrefab;
}
