using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves through a CharacterController, either toward a goal point or along a set velocity. It
/// turns at a capped rate and tracks health. On death it drops its items and tips over.
/// </summary>
public class Character : MonoBehaviour
{
    public float maxRotationSpeed = 720.0f; // angular speed in degrees per second
    public float walkSpeed = 7.0f;
    public float acceleration = 2.0f;
    public float brakingFriction= 0.0f;
    public float maxHealth = 3.0f;
    public class DamageInfo {
        public float damage;
        public Vector3 direction; //stun
    }

    private float health;

    private Vector3 velocity = Vector3.zero;
    private Vector3 desiredVelocity;
    private Vector3 desiredLookDirection;
    private Animator myAnimator;

    [HideInInspector]
    public CharacterInventory myInventory;

    [HideInInspector]
    public Weapon myWeapon;

    [HideInInspector]
    public CharacterSpawner mySpawner;


    private CharacterControllerBase myController;
    // Start is called before the first frame update
    void Start()
    {
        // Vector3.zero means "no goal" in UpdateMove. Starting at its own position makes the
        // character already be at its goal.
        goalPosition = transform.position;
        health = maxHealth; //full health to begin

        myInventory = GetComponent<CharacterInventory>();
        myController = GetComponent<CharacterControllerBase>();

        myAnimator = GetComponentInChildren<Animator>();

        defaultLayer = gameObject.layer;
    }

    // if the character is spawned by a spawner, this hook will notify it when the character tears down whatever the reason
    public void SetSpawner(CharacterSpawner s) {
        mySpawner = s;
    }

    ////
    /////////AI code

    //this is the point we are headed towards.
    private Vector3 goalPosition;

    static float GOAL_DIST_MAX = 0.25f;
    public void SetGoalPos(Vector3 pos) {
        goalPosition = pos;
    }

    public void SetDesiredVelocity(Vector3 desiredVel) {
        desiredVelocity = desiredVel;
        // Clears the goal so the set velocity alone steers the character. A zero velocity gives
        // control back to SetGoalPos.
        goalPosition = Vector3.zero;
    }
    public void SetDesiredLookDirection(Vector3 lookDir) {
        desiredLookDirection = lookDir;
    }

    private void CancelMove() {
        goalPosition = Vector3.zero;
    }
    public Vector3 GoalPos() {
        return goalPosition;
    }

    // returns true if the character is out of time that they can move (basically, an attack that temporarily prevents movement - used for enemy anim attack code)
    public bool CanMove() {
        return true;
    }

    public bool ReachedGoal() {
        // Height is left out, as UpdateMove ignores y when steering: a goal clicked on the aim
        // plane above the ground is reached too.
        Vector3 toGoal = goalPosition - transform.position;
        toGoal.y = 0;
        return toGoal.magnitude < GOAL_DIST_MAX;
    }

    //returns a direction that the character is aiming (for player to decide where to attack, for enemies its forward)
    public Vector3 GetAimDirection() {
        if(myController) {
            return myController.GetAimDirection();
        }
        return transform.forward;
    }
    /////////////////
    //////////////

    private void UpdateMove() {
        //can't control characters until they get spawned onto the level (the spawn code activates the controller once the physx has been initialized)
        CharacterController cc = gameObject.GetComponent<CharacterController>();
        // While the controller is disabled (before spawning or while dead), nothing turns, decays
        // or moves.
        if(!cc|| !cc.enabled) {
            return;
        }

        Vector3 goalDeltaDir = Vector3.zero;
        // A goal at exactly the world origin counts as no goal.
        if(goalPosition != Vector3.zero) { // goal is a point to move to.
            goalDeltaDir = goalPosition - transform.position;
            goalDeltaDir.y = 0;
        }
        if(desiredVelocity != Vector3.zero) { //desired velocity takes priority - if we are just trying to move in a particular direction..
            goalDeltaDir = desiredVelocity;
        }

        if(CanMove()) {
            //accelerate in the direction we're trying to go
            //we use the desired velocity (if given) or the diff between our current pos and goal

            Vector3 targetFacingDir = transform.forward; //don't immediately spin!

            // A dead character gets friction only and keeps its facing.
            if(goalDeltaDir.magnitude > 0.1f && !IsDead()) {
                    goalDeltaDir = goalDeltaDir.normalized*walkSpeed; //normalize the move dir and then move at our walk speed
                    // With the defaults, acceleration adds walkSpeed * 2 = 14 units/s per second
                    // along the goal direction.
                    velocity += goalDeltaDir * acceleration * Time.deltaTime;

                    if(velocity.sqrMagnitude > walkSpeed * walkSpeed) { // if we are going over our max velocity, set us to it
                        velocity = velocity.normalized * walkSpeed;
                    }
                    // Facing follows the move direction only when there is a goal and the
                    // character is alive.
                    targetFacingDir = goalDeltaDir.normalized;
            } else { //friction if we don't have any goal
                float friction = 8f;
                velocity = velocity * (1 - Time.deltaTime * friction);
            }
            // A set look direction overrides the move direction, so the character can walk one way
            // and face another.
            if(desiredLookDirection != Vector3.zero) {
                targetFacingDir = desiredLookDirection;
            }

            //rotate the character towards our movement direction (max turn speed set so turns aren't TOO instant)
            Vector3 slerpResult = ConstantSlerp(transform.forward, targetFacingDir.normalized, maxRotationSpeed * Time.deltaTime);
            // Dropping the up component keeps the character upright when the target direction
            // tilts.
            slerpResult = ProjectOntoPlane(slerpResult, transform.up);
            transform.rotation = Quaternion.LookRotation(slerpResult, transform.up);
        }

        //
        // executes by itself, to slow down the character after being blown off by a shotgun or something (knockback effect)
        float recoverFriction = 5f;
            // This decay runs every frame. Combined with the 14 units/s² gain, the walking speed
            // settles near 14 / 5 = 2.8.
            velocity = velocity * (1-recoverFriction * Time.deltaTime);

        // Finally, use the velocity to move the character.
        if(velocity.sqrMagnitude > 0.1) { //don't move if the velocity is so small it won't change the result, but still allow physx to move the char if it gets knocked somehow
            // SimpleMove ignores the y of velocity and applies gravity itself.
            cc.SimpleMove(velocity); //simple move = applies speed based gravity. Comment out for a sidescroller or something
        } else {

        }
    }

    private void UpdateAnimation() {
        if(myAnimator) {
            myAnimator.SetInteger("walk", velocity.magnitude > 0.5 ? 1 : 0);
        }

    }
    // Update is called once per frame

    void Update()
    {
        UpdateMove();
        UpdateAnimation();

    }

    public void TakeDamage(DamageInfo damageInfo) {
        if(IsDead()) { // invuln while dead
            return;
        }
        // Health can go below zero. Any value of zero or less counts as dead.
        health -= damageInfo.damage;
        velocity += damageInfo.direction;

        DoDamageFlash(damageInfo.damage);

        if(health <= 0) {
            // The coroutine runs synchronously up to its first yield. So the death notification
            // and the item drop happen before NotifyDamageTaken below.
            StartCoroutine(Die());
        }

        // The controller is told about the hit even when the hit was lethal.
        if(myController) {
            myController.NotifyDamageTaken(damageInfo);
        }
    }

    public void AddHealth(int amount) {
        // Capped at maxHealth, so healing never overfills.
        health = Mathf.Min(health + amount, maxHealth);
    }

    public float GetHealth() {
        return health;
    }

    public void DoDamageFlash(float amount) {
        
    }

    public bool IsDead() {
        return health <= 0;
    }

    int defaultLayer;
    IEnumerator Die() {
        // Resurrect restores the layer saved in Start.
        gameObject.layer = LayerIDs.LAYER_DEAD;

        //disable the physx collision
        CharacterController charController = GetComponent<CharacterController>();
        if(charController) {
            charController.enabled = false;
        }

        // Tips the body over onto its back. Resurrect resets the rotation to identity.
        transform.Rotate(new Vector3(-90, 0, 0));
        goalPosition = transform.position;

        SendDeathNotification(); //Let the character controller know they got killed - some enemies need to react to this

        DropInventory();
        
        // Players stay in the scene to be revived. Others are removed after 2 seconds.
        bool isPlayer = gameObject.GetComponent<Player>();
        
        if(!isPlayer) {
            yield return new WaitForSeconds(2);
            DestroyObject(gameObject);
        }
    }

    //we do this for the player - move it back to the last spawn position.
    public void Resurrect() {
        transform.rotation = Quaternion.identity;
        health = maxHealth;
        // The goal is reset to the current position, so the character does not walk back to a goal
        // from before death.
        goalPosition = transform.position;
        gameObject.layer = defaultLayer;
        gameObject.GetComponent<CharacterController>().enabled = true;
    }

    private void DropInventory() {
        if(myInventory) {
            // Keys and values are copied first because RemoveItem changes the dictionary during
            // the loop. Dictionary keys and values list in matching order.
            List<string> keys = new List<string>(myInventory.Items.Keys);
            List<int> values = new List<int>(myInventory.Items.Values);

            // additional effects like dropping weapons/items for when you lose a life
            for(int i = 0; i < keys.Count; i++) {
                string itemID = keys[i];

                int count = values[i];

                ItemDefinition idef = ItemDefinitions.Instance().FindItemByID(keys[i]);
                // Items without a spawn prefab stay in the inventory.
                if(idef.spawnPrefab) {
                    for(int j = 0; j < count; j++ ) {
                        GameObject mySpawn = Instantiate(idef.spawnPrefab, transform.position + Vector3.up * 0.5f, Quaternion.identity);

                        if(mySpawn.GetComponent<Rigidbody>()) {
                            Vector3 kickVelocity =  UnityEngine.Random.onUnitSphere;
                            // Keeps every drop moving upward at least a little. The vector is then
                            // scaled to roughly 5 units/s.
                            kickVelocity.y = Mathf.Max(kickVelocity.y, 0.25f);
                            kickVelocity *= 5;
                            mySpawn.GetComponent<Rigidbody>().velocity = kickVelocity;
                        }
                        // Goes through the inventory directly, so the equipped weapon stays set.
                        myInventory.RemoveItem(itemID);
                    }
                }
            }
        }
    }

    private void SendDeathNotification () { //Let the character controller know they got killed - some enemies need to react to this
        if(myController) {
            myController.NotifyCharacterDied();
        }
    }

    public Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal) {
        return v - Vector3.Project(v, normal);
    }

    public Vector3 ConstantSlerp(Vector3 from, Vector3 to, float angle ) {
        // angle = angle in degrees here
        float value = Mathf.Min(1, angle / Vector3.Angle(from, to));
        return Vector3.Slerp(from, to, value);
    }

    public void TryPickup(ItemPickup item) {
        // Without a controller, nothing is ever picked up.
        if(myController && myController.TryPickup(item)) { //scripted pickup behavior can use this - ex: alt behaviors for the player or enemies
            TakeItem(item.itemID);
            Destroy(item.gameObject);
        }
    }

    public void TakeItem(string itemID) {
        myInventory.AddItem(itemID);

        //if needed, instantiate more behavior based on the item (ex: weapon)
        ItemDefinition idef = ItemDefinitions.Instance().FindItemByID(itemID);
        if(idef.weaponPrefab != null) {
            // Every pickup of a weapon item equips a fresh weapon instance.
            GameObject instance = Instantiate(idef.weaponPrefab);
            Weapon weapon = instance.GetComponent<Weapon>();
            SetWeapon(weapon);
        }
    }

    public void RemoveItem(string itemID) {
        myInventory.RemoveItem(itemID);

        //if needed, instantiate more behavior based on the item (ex: remove weapon)
        ItemDefinition idef = ItemDefinitions.Instance().FindItemByID(itemID);
        if(idef.weaponPrefab != null && myWeapon && myWeapon.itemID == itemID) {
            // The weapon is unequipped only after the last copy of that item is gone.
            if(myInventory.ItemCount(itemID) == 0) { //only remove the weapon if we're out of those weapons
                SetWeapon(null);
            }
        }
    }

    public void SetWeapon(Weapon weapon) {
        // The weapon held before is destroyed, so only the equipped one stays on the character.
        if(myWeapon && myWeapon != weapon) {
            Destroy(myWeapon.gameObject);
        }
        myWeapon = weapon;
        if(weapon) {
            // The weapon is attached at the character's origin with no local rotation.
            weapon.gameObject.transform.SetParent(transform); //attach the weapon to our hand
            weapon.gameObject.transform.localPosition = Vector3.zero;
            weapon.gameObject.transform.localRotation = Quaternion.identity;
            weapon.NotifyEquipped(this);
        }
    }

}
