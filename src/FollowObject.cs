/*
 * Moves this object toward a target each frame with SmoothDamp, where blendTime is roughly the
 * catch-up time. If only targetName is set, it searches the scene by that name every frame until
 * found and logs a warning on each miss.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour 
{
	public Transform target;
	public string targetName = string.Empty;
	Vector3 velocity;

	public float blendTime = 1.0f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!target && targetName != string.Empty)
		{
			FindTarget();
		}
		
		if (target)
		{
			transform.position = Vector3.SmoothDamp(transform.position, target.position, ref velocity, blendTime);
		}
	}
	
	void FindTarget()
	{
		GameObject obj = GameObject.Find(targetName	);
		if(obj)
		{
			target = obj.transform;
		}
		else
		{
			Debug.LogWarning("Couldn't find target to follow: " + targetName);
		}
	}
}
