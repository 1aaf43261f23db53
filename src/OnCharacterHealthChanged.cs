/// <summary>
/// Callback type taking the Character concerned and returning nothing.
/// </summary>
public delegate void OnCharacterHealthChanged(Character c);
