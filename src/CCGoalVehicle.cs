/*
 * Vehicle goal: Awake shows an icon for the expected vehicleType. Update marks the goal solved
 * when a vehicle of that type touches both the left and right side triggers, can then freeze and
 * snap it, and shows the highlight only while solved.
 */
using UnityEngine;

public class CCGoalVehicle : CCGoal
{
	[PreFabOverrideAttribute]
	public VehicleType vehicleType;
	public tk2dSprite icon, highlight;
	bool soundPlayed = false;

	void Awake()
	{
		base.Awake();

		// Types without a case keep the icon's existing sprite; WRECKINGBALL reuses the crane
		// icon.
		switch(vehicleType)
		{
		case VehicleType.DUMPER:
			icon.SetSprite("VehicleButton_Dumper");
			break;
		case VehicleType.FORKLIFT:
			icon.SetSprite("VehicleButton_Forklift");
			break;
		case VehicleType.BAGGER:
			icon.SetSprite("VehicleButton_Bagger");
			break;
		case VehicleType.CRANEMOVE:
			icon.SetSprite("VehicleButton_CraneMove");
			break;
		case VehicleType.PICKUP:
			icon.SetSprite("VehicleButton_Pickup");
			break;
		case VehicleType.TRUCK:
			icon.SetSprite("VehicleButton_Truck");
			break;
		case VehicleType.TRACTOR:
			icon.SetSprite("VehicleButton_Traktor");
			break;
		case VehicleType.LKW:
			icon.SetSprite("VehicleButton_LKW");
			break;
		case VehicleType.WRECKINGBALL:
			icon.SetSprite("VehicleButton_CraneMove");
			break;
		case VehicleType.MONSTERTRUCK:
			icon.SetSprite("VehicleButton_Monster");
			break;
		default:
			break;
		}
	}

	public override void Update()
	{
		if(collRight && collLeft && vehicleType == connectedVehicle.vehicleType)
		{
			if(!solved)
			{
				// soundPlayed is never reset, so the ding plays at most once per goal even if the
				// vehicle leaves and comes back.
				if(GameManager.Instance.useSound && !soundPlayed)
				{
					soundPlayed = true;
					ding.Play();
				}
				solved = true;

				// This freezes and snaps the vehicle; connectedLoad is never set by the vehicle helper.
				if(getSolid)
					connectedVehicle.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;

				if(snap)
				{
					connectedVehicle.transform.position = transform.position;
					connectedVehicle.transform.rotation = transform.rotation;
				}
			}
		}
		else if(hasToStay)
		{
			solved = false;
		}

		if(solved)
		{
			highlight.gameObject.SetActive(true);
		}
		else
		{
			highlight.gameObject.SetActive(false);
		}
	}
}
