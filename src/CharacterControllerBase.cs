using UnityEngine;

/// <summary>
/// Default behavior for characters. Subclasses override the hooks to make choices for their
/// character.
/// </summary>
public class CharacterControllerBase : MonoBehaviour
{
    protected Character myCharacter;
    // Start is called before the first frame update
    void Start() {
        Init();
    }

    /// <summary>
    /// Overrides should call base.Init so myCharacter is still set.
    /// </summary>
    protected virtual void Init() {
        //gather references
        myCharacter = gameObject.GetComponent<Character>();
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// The default refuses every pickup.
    /// </summary>
    public virtual bool TryPickup(ItemPickup item) {
        //vfn - the controllers act as a filter of what items they choose to take or not (ex: enemies dont click coins)
        return false;
    }

    public virtual Vector3 GetAimDirection() {
    	//player overrides this to point at stuff on screen, enemies point forward
        return myCharacter.transform.forward;
    }

    // hooks for individual character logic (ex: boss phase 2 might need taking damage to trigger)
    public virtual void NotifyDamageTaken(Character.DamageInfo info) {}
    /// <summary>
    /// Called from Character.Die before the character's items are dropped.
    /// </summary>
    public virtual void NotifyCharacterDied() {}
}
