/*
 * When a non-trigger collider enters, asks that object's Character, if it has one, to try picking
 * this item up.
 */
using UnityEngine;

public class ItemPickup : MonoBehaviour
{
    public string itemID;

    void OnTriggerEnter( Collider other )
    {
        if(!other.isTrigger)
        {
            Character c = other.gameObject.GetComponent<Character>();
            if( c )
            {
                c.TryPickup(this);
            }
        }
    }
}
