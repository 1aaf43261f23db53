/// <summary>
/// Callback type taking the affected CharacterInventory and returning nothing.
/// </summary>
public delegate void InventoryChangeListener (CharacterInventory inventory);
