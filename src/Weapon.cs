/*
 * Base weapon whose firing calls do nothing and which never reports firing, so Player doesn't turn
 * the character to aim while it is equipped. NotifyEquipped keeps the owner in a protected field.
 */
using UnityEngine;

public class Weapon : MonoBehaviour 
{
    public string itemID;

    protected Character myOwner = null;

    public bool aimWhileFiring = true;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public virtual void StartFire()
    {

    }


    public virtual void StopFire()
    {
    
    }

    public virtual bool IsFiringActive()
    {
        return false;
    }


    public virtual void NotifyEquipped( Character owner )
    {
        this.myOwner = owner;
    }


}
