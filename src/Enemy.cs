/*
 * Drives an enemy with coroutines: it wanders around its spawner, chases the player when near, and
 * hits the player at close range. Init fills the inventory with random drops and starts Wander and
 * MonitorPlayer by name, so they can be stopped by name. MonitorPlayer starts ChasePlayer only
 * while the enemy field is null. ChasePlayer sets that field before its first yield, so only one
 * chase runs at a time. When it gives up it clears the field and restarts Wander.
 */
using UnityEngine;
using System.Collections;

public class Enemy : CharacterControllerBase 
{
    /// <summary>
    /// A chase ends beyond this distance, but MonitorPlayer starts one only within 90% of it (6.3
    /// with 7.0), so a player near the edge doesn't flip the chase on and off.
    /// </summary>
    public static float MAX_CHASE_DIST = 7.0f;

    public float attackDamage = 1.0f;
    public float attackDistance = 0.5f;

    public string[] dropItemPossibilities;
    public int numDropItemsMin;
    public int numDropItemsMax;

    /// <summary>
    /// Shared by every Enemy; each wait on it pauses one second.
    /// </summary>
    static WaitForSeconds waitASec = new WaitForSeconds(1.0f);

    private Character enemy;
    
    public AudioClip attackSound;
    private AudioSource audioSource;

    protected override void Init() 
    {
        base.Init();
        audioSource = GetComponent<AudioSource>();

        if (myCharacter.myInventory && dropItemPossibilities.Length > 0)
        {
            // Unity's integer Random.Range excludes the upper bound, so min 1 and max 3 give one
            // or two items.
            int numItems = Random.Range(numDropItemsMin, numDropItemsMax);
            for(int i = 0; i < numItems; ++i)
            {
                string item = dropItemPossibilities[Random.Range(0, dropItemPossibilities.Length)];
                myCharacter.myInventory.AddItem(item);
            }
        }

        StartCoroutine("Wander");
        StartCoroutine("MonitorPlayer");
    }


    IEnumerator Wander()
    {
        while(myCharacter && !myCharacter.IsDead())
        {
            // A point up to 10 units away on the horizontal plane, since y is flattened after
            // sampling the sphere.
            Vector3 randomOffset = Random.insideUnitSphere * 10;
            randomOffset.y = 0;

            // Wander based on SPAWNER position if possible
            Vector3 wanderRoot = myCharacter.transform.position;
            if (myCharacter.mySpawner)
            {
                wanderRoot = myCharacter.mySpawner.transform.position;
            }

            myCharacter.SetGoalPos(wanderRoot + randomOffset);
            
            float startTime = Time.time;
            // Polls once a second until the goal is reached or 10 seconds pass, then rests one
            // more second before picking the next point.
            while(!myCharacter.ReachedGoal()  && (Time.time - startTime < 10.0f))
            {
                yield return waitASec;
            }

            yield return waitASec;
        }
    }

    IEnumerator MonitorPlayer()
    {
        while(true)
        {
            if (enemy == null)
            {
                Player p = Player.Instance();
                if(p && !p.character.IsDead())
                {
                    if ((p.transform.position - transform.position).magnitude < MAX_CHASE_DIST * 0.9f)
                    {
                        // Stopping by name works because Wander was started by its string name.
                        StopCoroutine("Wander");
                        StartCoroutine("ChasePlayer");
                    }
                }
            }

            yield return waitASec;
        }
    }

    IEnumerator ChasePlayer()
    {
        Player p = Player.Instance();        
        // The player is looked up once; the loop ends if that object is destroyed.
        while(p)
        {
            enemy = p.character;

            Vector3 toPlayer = p.transform.position - transform.position;

            // Restarting Wander and clearing enemy hand control back to MonitorPlayer for the next
            // approach.
            if (p.character.IsDead() || toPlayer.magnitude > MAX_CHASE_DIST)
            {
                StartCoroutine("Wander");
                enemy = null;
                yield break;
            }

            // In range, the attack takes 0.6 seconds in total; otherwise the goal is refreshed
            // every 0.1 seconds.
            if (toPlayer.magnitude < attackDistance )
            {
                yield return StartCoroutine(DoAttack(p));
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
            }

            myCharacter.SetGoalPos(p.transform.position);
        }
        enemy = null;
    }

    IEnumerator DoAttack(Player p) {

        yield return new WaitForSeconds(0.1f);
        if(attackSound && audioSource)
        {
            audioSource.PlayOneShot(attackSound);                
        }

        // The hit direction points from this enemy toward the player.
        p.character.TakeDamage(new Character.DamageInfo() {damage=attackDamage, direction=(p.transform.position - transform.position).normalized});
        yield return new WaitForSeconds(0.5f);
    }
}
