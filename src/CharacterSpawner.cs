/*
 * Keeps one character from the prefab alive near this spawner while the player is close. Every
 * five seconds it checks; if no instance exists and the player is within spawnRadius, it spawns
 * one here and links it to this spawner. A destroyed instance also reads as null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSpawner : MonoBehaviour 
{
	public Character characterPrefab;
	private Character spawnedInstance;
	public float spawnRadius = 20.0f;
    public float respawnDelaySeconds = 60.0f;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(CheckSpawn());
	}
	
	IEnumerator CheckSpawn() 
	{
		while(true)
		{
			yield return new WaitForSeconds(5.0f);

			if(spawnedInstance == null)
			{
				Player p = Player.Instance();
				if(p)
				{
					if((p.transform.position - transform.position).magnitude < spawnRadius)
					{
						DoSpawn();
                        // With the defaults the next check after a spawn comes 60 + 5 = 65 seconds
                        // later.
                        yield return new WaitForSeconds(respawnDelaySeconds);
					}
				}
			}
		}
	}

	void DoSpawn()
	{
		spawnedInstance = Instantiate(characterPrefab.gameObject, transform.position, Quaternion.identity).GetComponent<Character>();
        spawnedInstance.SetSpawner(this);
	}
  
}
