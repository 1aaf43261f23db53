using UnityEngine;

/// <summary>
/// Forwards trigger entries on a child collider to the parent object's OnTriggerEnter handlers.
/// </summary>
public class PropagateTriggerCollision : MonoBehaviour {

    private GameObject parentObj;

	// Use this for initialization
	void Start () 
	{
        // The parent is cached once at Start; reparenting later is not picked up.
        parentObj = transform.parent ? transform.parent.gameObject : null;        
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    void OnTriggerEnter(Collider other)
    {
        if( parentObj)
        {
            // SendMessage needs a receiver by default, so a parent with no OnTriggerEnter makes
            // Unity log an error.
            parentObj.SendMessage("OnTriggerEnter", other);
        }        
    }
}
