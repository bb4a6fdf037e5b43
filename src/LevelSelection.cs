/*
 * Each time the level menu is enabled, it shows only the current world's container and collects
 * that world's level buttons, sorted by number. The first button is always unlocked, and each
 * later one unlocks when GameManager reports stars for the level before it. The remaining buttons
 * are locked and their UIButton is disabled.
 */
using UnityEngine;
using System;
public class LevelSelection : MonoBehaviour {

    [SerializeField]
    public GameObject[] levelWorlds;

    [SerializeField]
    public LevelButton[] allLevelButtons;
	// Use this for initialization
	void OnEnable () {

        for (int i = 0; i < levelWorlds.Length; i++)
        {
            // currentWorld counts from 1 and levelWorlds from 0, so world 1 is index 0.
            if (i == GameManager.Instance.currentWorld - 1)
            {
                levelWorlds[i].SetActive(true);
            }
            else
            {
                levelWorlds[i].SetActive(false);
            }
        }

        allLevelButtons = levelWorlds[GameManager.Instance.currentWorld - 1].GetComponentsInChildren<LevelButton>();

        
        Array.Sort(allLevelButtons, (x, y) => x.levelNumber.CompareTo(y.levelNumber));

        for(int i = 0; i < allLevelButtons.Length; i++) {

            if(i == 0) {
                allLevelButtons[i].SetLocked(false);
            } else {
                // Button i depends on level index i-1 in the same world; for example, the third
                // button (i = 2) opens when GetStars(world - 1, 1) is true.
                if(GameManager.Instance.GetStars(GameManager.Instance.currentWorld -1, i-1)) {
                    // This branch leaves UIButton.isEnabled as it is.
                    allLevelButtons[i].SetLocked(false);
                }
                else {
                    allLevelButtons[i].SetLocked(true);
                    allLevelButtons[i].GetComponent<UIButton>().isEnabled = false;
                }
                
            }

            
        }



	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
