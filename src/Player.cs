/*
 * Turns mouse and keyboard input into actions for the player's character each frame and links it
 * to the UI and game state. Update aims by casting the mouse ray onto a horizontal plane, fires
 * the weapon on click, and moves by axes or click-to-move. It also picks the best interactable
 * among those whose triggers it has entered. Messages and health go out through delegates that UI
 * widgets subscribe to after Init registers with UIScreenManager. Death shows a message and sets
 * GameOver; Space then respawns at the start position and sets Playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : CharacterControllerBase 
{
	public Character character;
	public GameObject targetMarkerPrefab;
	private GameObject targetMarker;

    static float MAX_INTERACTION_RADIUS = 5.0f;

	public bool clickToMove = false;

    Vector3 aimPointWorldSpace = Vector3.zero;

    Vector3 spawnPoint;

    /// <summary>
    /// Filled by trigger enter and exit; UpdateInteractables picks the selected one each frame.
    /// </summary>
    List<IInteractable> potentialInteractions = new List<IInteractable>();
    IInteractable interactionObject = null;


    public OnPlayerMessageChanged messageChangedDelegate;
    public OnCharacterHealthChanged healthChangedDelegate; 
    /// <summary>
    /// ID of whoever set the current message, so DisablePlayerMessage can ignore requests from
    /// other sources.
    /// </summary>
    int currentPlayerMessageID = 0;

	static private Player instance;

	protected override void Init()
	{ 
		base.Init();

		// The marker stays hidden until click-to-move or a selected interactable places it.
		targetMarker = Instantiate<GameObject>(targetMarkerPrefab);
		targetMarker.SetActive(false);

		// Registering makes UI widgets receive PlayerAssigned and subscribe to this player's
		// delegates.
		if(UIScreenManager.Instance())
		{
			UIScreenManager.Instance().RegisterPlayer(this);
		}

        // Respawn returns the character here.
        spawnPoint = transform.position;
	}

    public static Player Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<Player>();
        }
        return instance;
    }

	void HandleClick()
	{
        if (character.myWeapon)
        {
            character.myWeapon.StartFire();
        }  
	}

	void HandleClickHold()
	{
		if(!character)
		return;

		if (clickToMove)
		{
			// Vector3.zero means the mouse ray missed the aim plane this frame.
			if (aimPointWorldSpace != Vector3.zero)
			{
				character.SetGoalPos(aimPointWorldSpace);
				targetMarker.transform.position = aimPointWorldSpace;
				targetMarker.SetActive(true);
			}
		}
		else
		{
			// directional walking
		}
	}

    void HandleClickRelease()
    {
        if(character.myWeapon)
        {
            character.myWeapon.StopFire();
        }
    }
    
	public void HandleJoystickMovement()
	{
		float x = Input.GetAxisRaw("Horizontal");
		float y = Input.GetAxisRaw("Vertical");

		// Raw axes run from -1 to 1, so a diagonal such as (1, 0, 1) has length about 1.41; the
		// vector is passed without normalizing.
		Vector3 playerMovement = new Vector3(x, 0, y);

        character.SetDesiredVelocity(playerMovement);
	}

	// Update is called once per frame
    void Update()
    {
        if(myCharacter.IsDead())
        {
            // While dead, only Space is read; the return skips all other input.
            if(Input.GetKeyDown(KeyCode.Space))
            {
                Respawn();
            }
            return;
        }

        bool mouseButtonDown = Input.GetMouseButtonDown(0);
        bool mouseButtonHeld = Input.GetMouseButton(0);
        bool mouseButtonUp = Input.GetMouseButtonUp(0);

        if (Input.GetButtonDown("interact"))
        {
            // Checked for destroyed objects because the selected interactable may have been
            // removed since it was chosen.
            if (!IsNullOrDestroyed(interactionObject) && interactionObject.CanInteractWith(this))
            {
                interactionObject.BeginInteraction(this);
            }
        }

        // Update aimpoint
        aimPointWorldSpace = Vector3.zero;
        // A horizontal plane half a unit above the player's position; the mouse ray's hit on it
        // becomes the aim point.
        Plane groundPlane = new Plane(Vector3.up, transform.position + Vector3.up * 0.5f);
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float rayDistance;
        if (groundPlane.Raycast(ray, out rayDistance))
        {
            aimPointWorldSpace = ray.GetPoint(rayDistance);   
        }
        
        // Handle mouse clicks, holds, releases
        if (mouseButtonDown)
        {                
            HandleClick();
        }

        // A press frame runs both HandleClick and the hold logic, so click-to-move reacts on the
        // first frame.
        if(mouseButtonDown || mouseButtonHeld)
        {
            HandleClickHold();
        }

        if (mouseButtonUp)
        {
            HandleClickRelease();
        }       

        if (!clickToMove)
		{
			HandleJoystickMovement();
		}

		// Cleared each frame and set again only while an aiming weapon is firing.
		character.SetDesiredLookDirection(Vector3.zero);

		if (character.myWeapon)
		{
			Weapon w = character.myWeapon;
			if (w.IsFiringActive() && w.aimWhileFiring)
			{
				character.SetDesiredLookDirection(GetAimDirection());
			}
		}

		if (character.ReachedGoal() && targetMarker.activeSelf)
		{
			targetMarker.SetActive(false);
		}

        UpdateInteractables();

        if(Input.GetKeyDown(KeyCode.B))
        {
            myCharacter.TakeItem("bow");
        }


    }

    public override bool TryPickup(ItemPickup pickup)
    {
        // Accepts every pickup and returns true with no further action here.
        return true;
    }

	public override Vector3 GetAimDirection()
	{
		if (aimPointWorldSpace != Vector3.zero)
		{
			// For an aim point (3, 0.5, 4) and a character at the origin, the flattened (3, 0, 4)
			// normalizes to (0.6, 0, 0.8).
			Vector3 dir = aimPointWorldSpace - character.transform.position;
			dir.y = 0;
			return dir.normalized;
		}
		else
		{
			return Vector3.zero;
		}
	}

    void OnTriggerEnter(Collider other)
    {
        // Searching parents lets child trigger colliders stand for the interactable; Contains
        // keeps each one listed once.
        IInteractable interactableObject = other.gameObject.GetComponentInParent<IInteractable>();
        if(interactableObject != null && !potentialInteractions.Contains(interactableObject))
        {
            potentialInteractions.Add(interactableObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        IInteractable interactableObject = other.gameObject.GetComponentInParent<IInteractable>();
        if(interactableObject != null )
        {
            potentialInteractions.Remove(interactableObject);
        }
    }

    void UpdateInteractables()
    {
        float bestScore = 10000;
        int bestObjIndex = -1;

        Vector3 position = transform.position;
        Vector3 forward = transform.forward;

        for( int i = 0; i < potentialInteractions.Count;++i)
        {
            IInteractable curInteractable = potentialInteractions[i];
            if (!IsNullOrDestroyed(curInteractable))
            {
                Vector3 interactableOrigin = curInteractable.InteractionOrigin();
                Vector3 toInteractable = interactableOrigin - position;
                // Height is ignored for both distance and angle.
                toInteractable.y = 0;

                if (toInteractable.magnitude < curInteractable.InteractionRadius() && curInteractable.CanInteractWith(this))
                {
                    // Lower is better: distance over 5 plus one minus the cosine of the angle from
                    // forward. An object 2.5 units straight ahead scores 0.5 + 0 = 0.5, one 1 unit
                    // straight behind scores 0.2 + 2 = 2.2, so the one ahead wins; on a tie the
                    // earlier entry stays.
                    float distanceScore = toInteractable.magnitude / MAX_INTERACTION_RADIUS;        // normalized dist
                    float angleScore = 1.0f - Vector3.Dot(toInteractable.normalized, forward);      // normalized angle from here to the input object
                    float score = distanceScore + angleScore;

                    if (score < bestScore)
                    {
                        bestScore = score;
                        bestObjIndex = i;
                    }
                }
            }
        }

        if(bestObjIndex != -1 )
        {
            SetInteractableObject(potentialInteractions[bestObjIndex]);
        }
        else
        {
            SetInteractableObject(null);
        }
    }

    void SetInteractableObject(IInteractable obj)
    {
        IInteractable prevObj = interactionObject;

        // Only a change calls Deactivate on the old object and Activate on the new, so greetings
        // aren't resent every frame.
        if (obj != prevObj)
        {
            if (!IsNullOrDestroyed(prevObj))
            {
                prevObj.DeactivatePotentialInteraction(this);
            }

            if (!IsNullOrDestroyed(obj))
            {
                obj.ActivatePotentialInteraction(this);
                PlaceTargetMarker(obj.InteractionOrigin() + Vector3.up * 1.5f);
            }
            else
            {
                HideTargetMarker();
            }
            interactionObject = obj;
        }
    }

    bool IsNullOrDestroyed(object value)
    {
        // Interface references bypass Unity's overloaded ==, so ReferenceEquals catches a real
        // null and Equals(null) catches a destroyed Unity object, which reports itself equal to
        // null.
        return object.ReferenceEquals(value, null) || value.Equals(null);
    }

    public void SetPlayerMessage(string message, string secondaryMessage, int messageID )
    {
        currentPlayerMessageID = messageID;

        if(messageChangedDelegate != null)
        {
            // Index 0 is the main line and 1 the secondary; UI_PlayerMessage widgets filter on it.
            messageChangedDelegate(this, message, 0);
            messageChangedDelegate(this, secondaryMessage, 1);
        }
    }

    public void DisablePlayerMessage( int messageID )
    {
        // Only the source of the current message can clear it.
        if( messageID == currentPlayerMessageID )
        {
            if (messageChangedDelegate != null)
            {
                messageChangedDelegate( this, string.Empty, 0 );
                messageChangedDelegate( this, string.Empty, 1 );
            }
        }
    }

    public void PlaceTargetMarker(Vector3 position)
    {
        targetMarker.transform.position = position;
        targetMarker.SetActive(true);
    }

    public void HideTargetMarker()
    {
        targetMarker.SetActive(false);
    }

    public override void NotifyDamageTaken(Character.DamageInfo damage)
    {
        if(healthChangedDelegate != null)
        {
            healthChangedDelegate(myCharacter);
        }
    }

    public override void NotifyCharacterDied()
    {
        // Uses the player's own ID so that Respawn's DisablePlayerMessage clears it.
        SetPlayerMessage("DIED", "SPACE to respawn.", GetInstanceID());
        GameState.Instance().SetState(GameState.CurrentGameState.GameOver);
    }

    void Respawn()
    {
        myCharacter.transform.position = spawnPoint;
        myCharacter.Resurrect();
        DisablePlayerMessage(GetInstanceID());
        // The HUD is told of the health restored, as it is of a hit.
        if(healthChangedDelegate != null)
        {
            healthChangedDelegate(myCharacter);
        }
        // Back in Playing, Escape can pause again and the matching screen shows.
        GameState.Instance().SetState(GameState.CurrentGameState.Playing);
    }
}
