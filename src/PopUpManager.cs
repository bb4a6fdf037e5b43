/*
 * Shows at most one popup. SetPopUp activates popUps[type − 1] and deactivates the rest, so NONE
 * (0) hides every popup, then stores the PopUpState with the same number. Awake registers the
 * static instance and starts with all popups hidden.
 */
using UnityEngine;

/// <summary>
/// The menu's popups: popUps[i] belongs to the PopUpTypes value i + 1.
/// </summary>
public class PopUpManager : MonoBehaviour
{
	public GameObject[] popUps;

	public PopUpState popUpState;

	public static PopUpManager _instance = null;
	public static PopUpManager Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;

		SetPopUp(PopUpTypes.NONE);
	}

	public void SetPopUp(PopUpTypes pPopUpType)
	{
		for (int i = 0; i < popUps.Length; i++)
		{
			popUps[i].SetActive(i == (int)pPopUpType - 1);
		}
		popUpState = (PopUpState)pPopUpType;
	}

	public enum PopUpState
	{
		NONE,
		QUIT,
		INFO
	}

	public enum PopUpTypes
	{
		NONE,
		QUIT,
		INFO
	}
}
