/// <summary>
/// Callback type passing a Player, a message string and its index.
/// </summary>
public delegate void OnPlayerMessageChanged(Player player, string message, int messageIndex);
