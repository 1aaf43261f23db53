/*
 * A bow weapon that shows its model while fire is held and launches one arrow on release.
 * StartFire sets aiming and shows the model; StopFire hides it and spawns an arrow at the model's
 * position, facing the owner's aim direction.
 */
using UnityEngine;

public class Weapon_Bow : Weapon
{
    public GameObject arrowPrefab;
    private bool aiming = false;
    public GameObject weaponModel;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public override void StartFire()
	{
		aiming = true;
        weaponModel.SetActive(true);
	}

	public override void StopFire()
	{
        weaponModel.SetActive(false);
		aiming = false;
		FireArrow();
	}

	public override bool IsFiringActive()
	{
		return aiming;
	}

    public override void NotifyEquipped(Character owner)
    {
        base.NotifyEquipped(owner);
        // Hidden on equip, so the model appears only between StartFire and StopFire.
        weaponModel.SetActive(false);
    }

	private void FireArrow()
	{
        Quaternion rotationDir = Quaternion.LookRotation(myOwner.GetAimDirection(), Vector3.up);

		GameObject arrow = GameObject.Instantiate (arrowPrefab, weaponModel.transform.position, rotationDir);
		Arrow arr = arrow.GetComponent<Arrow> ();
		arr.Fire (myOwner);
	}
}
