/*
 * Keeps every vehicle in the scene, sorted by order, and tracks the current one by index. GUI
 * input goes through the Left to Release methods to the current vehicle. Presses are dropped while
 * a task message is shown, but releases always pass, so no flag stays set. Selecting a vehicle
 * moves the camera, swaps the GUI layout and starts that vehicle's blink. Removing one hides it
 * and leaves a button that can bring it back.
 */
using UnityEngine;
using System;

public class CCVehicleController : MonoBehaviour
{
	public static CCVehicleController _instance = null;
	public CCVehicle[] allVehicles;
	public int currentVehicle = 0;
	
	public static CCVehicleController Instance()
	{
		return _instance;
	}
	
	void Awake()
	{
		_instance = this;
		
		// FindObjectsOfType returns only active objects, so vehicles inactive at this point are
		// left out. Buttons and currentVehicle use indices into this array.
		allVehicles = FindObjectsOfType(typeof(CCVehicle)) as CCVehicle[];	
		
		Array.Sort(allVehicles, delegate(CCVehicle vehicle1, CCVehicle vehicle2) {	return vehicle1.order.CompareTo(vehicle2.order);	 });
	}
	
	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
	
	public GUIConfiguration getCurrentGUIConfiguration()
	{
		return allVehicles[currentVehicle].guiConfiguration;
	}
	
	public void RemoveCurrentVehicle()
	{
		// currentVehicle keeps pointing at the hidden vehicle until another one is selected.
		CCCamera.Instance().RemoveFollowPoint();
		allVehicles[currentVehicle].gameObject.SetActive(false);
		MakeVehicleButton(currentVehicle);
	}
	
	public void EnableVehicle(int pNumber)
	{
		allVehicles[pNumber].gameObject.SetActive(true);
		SetVehicle(pNumber);
	}
	
	public void MakeVehicleButton(int pNumber)
	{
		// The prefab is loaded by this name from a Resources folder and must carry a
		// CCVehicleButton.
		GameObject vehicleButton = Instantiate(Resources.Load("CCVehicleButton")) as GameObject;
		vehicleButton.transform.position = allVehicles[pNumber].vehicleButtonPosition.position;
		vehicleButton.GetComponent<CCVehicleButton>().vehicleNumber = pNumber;
	}
	
	public CCVehicle GetCurrentVehicle()
	{
		// Returns null while the camera is not snapped to a vehicle, so callers must handle null.
		if(!CCCamera.Instance().snappedToVehicle) return null;
		return allVehicles[currentVehicle];
	}
	
	public bool IsCurrentVehicle(CCVehicle pVehicle)
	{
		return allVehicles[currentVehicle] == pVehicle;
	}
	
	public void SwapVehicle()
	{
		Vector3 euls = allVehicles[currentVehicle].gameObject.transform.eulerAngles; 
		// Adding 180° about the y axis mirrors the vehicle in the 2D view.
		euls.y += 180;
		allVehicles[currentVehicle].gameObject.transform.eulerAngles = euls;
	}
	
	public void NextVehicle()
	{
		// Wraps from the last index back to 0, so with three vehicles the order runs 0, 1, 2, 0.
		if(currentVehicle >= allVehicles.Length-1)
		{
			currentVehicle = 0;
		}
		else {
			currentVehicle++;
		}
		
		SetVehicle(currentVehicle);
	}
	
	public void SetVehicle(int pNum)
	{
		// An index at or past the end is ignored and nothing changes.
		if(pNum < allVehicles.Length)
		{
			currentVehicle = pNum;
			CCCamera.Instance().SetFollowPoint(allVehicles[pNum]);
			CCGUI.Instance().SetGUI(allVehicles[pNum].guiConfiguration);
			allVehicles[pNum].Reset();
		}
	}
	
	public void SetVehicle(CCVehicle pVehicle)
	{
		for(int i = 0; i < allVehicles.Length;i++)
		{
			// The previous vehicle's controls are released before switching, so it does not keep
			// driving. If pVehicle is already current, its inputs are cleared and it is selected
			// again.
			if(allVehicles[i] == pVehicle)
			{
				DisableVehicle(currentVehicle);
				currentVehicle = i;
				SetVehicle(i);
			}
		}
	}
	
	public void DisableCurrentVehicle()
	{
		DisableVehicle(currentVehicle);
	}
	
	/// <summary>
	/// Passing false for each input clears every flag without moving the camera, since vehicles
	/// refocus only on press.
	/// </summary>
	void DisableVehicle(int pNumber)
	{	
		allVehicles[pNumber].Left(false, 0);
		allVehicles[pNumber].Right(false, 0);
		allVehicles[pNumber].Up(false, 0);
		allVehicles[pNumber].Down(false, 0);
		allVehicles[pNumber].Forward(false);
		allVehicles[pNumber].Backward(false);
		allVehicles[pNumber].Drag(false);
		allVehicles[pNumber].Release(false);
	}
	
	public void DisableAllVehicles()
	{
		foreach(CCVehicle vehicle in allVehicles)
		{
			vehicle.Left(false,0);
			vehicle.Right(false,0);
			vehicle.Up(false,0);
			vehicle.Down(false,0);
			vehicle.Forward(false);
			vehicle.Backward(false);
			vehicle.Drag(false);
			vehicle.Release(false);
		}
	}
	
	public void Left(bool isDown, float pFactor)
	{
		if(!CCTaskManager.Instance().isShowingMessage || !isDown)
		{
			allVehicles[currentVehicle].Left(isDown,pFactor);
		}
	}
	
	public void Right(bool isDown, float pFactor)
	{
		if(!CCTaskManager.Instance().isShowingMessage || !isDown)
		{
			allVehicles[currentVehicle].Right(isDown,pFactor);
		}
	}

	public void Up(bool isDown, float pFactor)
	{
		if(!CCTaskManager.Instance().isShowingMessage || !isDown)
		{
			allVehicles[currentVehicle].Up(isDown,pFactor);
		}
	}
	
	public void Down(bool isDown, float pFactor)
	{
		if(!CCTaskManager.Instance().isShowingMessage || !isDown)
		{
			allVehicles[currentVehicle].Down(isDown, pFactor);
		}
	}
	
	public void Forward(bool isDown)
	{
		if(!CCTaskManager.Instance().isShowingMessage || !isDown)
		{
			allVehicles[currentVehicle].Forward(isDown);
		}
	}
	
	public void Backward(bool isDown)
	{
		if(!CCTaskManager.Instance().isShowingMessage || !isDown)
		{
			allVehicles[currentVehicle].Backward(isDown);
		}
	}

	public void Drag(bool isDown)
	{
		if(!CCTaskManager.Instance().isShowingMessage || !isDown)
		{
			allVehicles[currentVehicle].Drag(isDown);
		}
	}
	
	public void Release(bool isDown)
	{
		if(!CCTaskManager.Instance().isShowingMessage || !isDown)
		{
			allVehicles[currentVehicle].Release(isDown);
		}
	}
	
	// CRANE ONLY!!!
	public void Grab(bool isDown)
	{
		if(!CCTaskManager.Instance().isShowingMessage || !isDown)
		{
			allVehicles[currentVehicle].Grab(isDown);
		}
	}
	
	// CRANE ONLY!!!
	public void Grab()
	{
		allVehicles[currentVehicle].Grab();
	}
	
	
}
