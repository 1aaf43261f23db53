/*
 * Moves an arrow forward each frame once Fire is called. On its first trigger contact, the arrow
 * sticks to whatever it touched and passes damage and a knockback vector to any Character there.
 * Fire also schedules the arrow's destruction after three seconds.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	public float moveSpeed = 30;
    public int damageAmount = 1;

    private Rigidbody rb;
    private bool flying;
    private Character owner;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if(flying) {
            // At the default speed of 30 and 60 frames per second, each step moves about 0.5 units
            // along the arrow's facing.
            Vector3 newPos = transform.position + transform.forward * moveSpeed * Time.deltaTime;
            rb.MovePosition(newPos);
        }
    }

    public void Fire(Character shooter) {
        flying = true;
        owner = shooter;
        Destroy(gameObject, 3);
    }

    private void OnTriggerEnter(Collider other) {
        if(flying) {
            // Clearing the flag first stops movement in Update and ignores any later trigger
            // contacts.
            flying = false; // stop something right away.

            if(other.gameObject) {
                // With worldPositionStays true, the arrow stays where it hit and then follows the
                // target.
                transform.SetParent(other.gameObject.transform, true);
                Character chara = other.gameObject.GetComponent<Character>();

                if(chara) {
                    Character.DamageInfo dinfo = new Character.DamageInfo();
                    dinfo.damage = damageAmount;
                    // Character.TakeDamage adds this to the target's velocity, so the default
                    // pushes it at 30 units per second.
                    dinfo.direction = transform.forward * moveSpeed;

                    chara.TakeDamage(dinfo);
                }
            }

        }
    }
}
