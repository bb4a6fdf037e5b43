/*
 * A button spawned where a removed vehicle stood. It shows that vehicle's icon, and through
 * EnableVehicle it brings the vehicle back and destroys itself.
 */
using UnityEngine;

public class CCVehicleButton : MonoBehaviour
{
	public int vehicleNumber;
	public tk2dSprite icon;
	
	void Start()
	{
		// vehicleNumber indexes the controller's sorted allVehicles. Crane-move and wrecking ball
		// share one icon, and types not listed keep the prefab's sprite.
		switch(CCVehicleController.Instance().allVehicles[vehicleNumber].vehicleType)
		{
			case VehicleType.DUMPER :
				icon.SetSprite("VehicleButton_Dumper");
				break;
			case VehicleType.FORKLIFT :
				icon.SetSprite("VehicleButton_Forklift");
				break;
			case VehicleType.BAGGER :
				icon.SetSprite("VehicleButton_Bagger");
				break;
			case VehicleType.CRANEMOVE :
			case VehicleType.WRECKINGBALL :
				icon.SetSprite("VehicleButton_CraneMove");
				break;
			case VehicleType.PICKUP :
				icon.SetSprite("VehicleButton_Pickup");
				break;
			case VehicleType.TRUCK :
				icon.SetSprite("VehicleButton_Truck");
				break;
			case VehicleType.TRACTOR :
				icon.SetSprite("VehicleButton_Traktor");
				break;
		}
	}
	
	void Update()
	{
	
	}
	
	public void EnableVehicle()
	{
		CCVehicleController.Instance().EnableVehicle(vehicleNumber);
		Destroy(gameObject);
	}
}
