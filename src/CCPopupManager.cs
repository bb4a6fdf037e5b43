/*
 * Keeps the scene's popup windows as a singleton, shows at most one at a time and forwards button
 * actions to CCLevelController.
 */
using UnityEngine;

public class CCPopupManager : MonoBehaviour
{	
	public GameObject[] popUps;

	public static CCPopupManager _instance = null;
	public static CCPopupManager Instance()
	{
		return _instance;
	}

	void Awake()
	{
		// If several instances exist, the last Awake wins, and Instance() returns null before any
		// Awake has run.
		_instance = this;
		
		SetWindow(PopUpType.NONE);
	}
	
	void Start ()
	{
		
	}
	
	void Update () {
		
	}

	public void NextLevel()
	{
		CCLevelController.Instance().NextLevel();
	}

	public void BackToMenu()
	{
		CCLevelController.Instance().BackToMenu();
	}

	public void RepeatLevel()
	{
		CCLevelController.Instance().RepeatLevel();
	}

	public void UnPause()
	{
		CCLevelController.Instance().MakePause(false);
	}

	public void SetWindow(PopUpType pPopUpType)
	{
		if(pPopUpType == PopUpType.NONE)
		{
			for(int i=0; i<popUps.Length; i++)
			{
				popUps[i].SetActive(false);
			}
		}
		else
		{
			for(int i=0; i<popUps.Length; i++)
			{
				// Enum value n shows popUps[n-1], so a value of 2 shows element 1; values past the
				// end of the array show none.
				if(i == (int)pPopUpType -1)
				{
					popUps[i].SetActive(true);
				}
				else
				{
					popUps[i].SetActive(false);
				}
			}
		}
	}
}
