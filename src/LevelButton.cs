/*
 * One level tile in the level menu. Update writes the number label and renames the transform once,
 * and SetLocked swaps the locked and unlocked visuals. PlayLevel stores the level in GameManager,
 * clears the bonus flag and fades into the matching scene.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {

    [PreFabOverrideAttribute]
    public int levelNumber;
    bool update = true;

    public UILabel levelNumberText;

    bool locked;

    public GameObject lockedObjects;
    public GameObject unlockedObjects;

    public void PlayLevel()
    {       
        int currWorld = GameManager.Instance.currentWorld;
        GameManager.Instance.currentLevel = levelNumber;
        GameManager.Instance.isBonusLevel = false;
       
        // For world 2 and levelNumber 3 this builds "World_2_Level_3".
        string levelName = "World_" + currWorld + "_Level_" + levelNumber;

      
        GameManager.Instance.gameState = GameManager.GameState.GAME;
        CameraFade.LoadLevel(levelName, GameManager.Instance.menuBlendTime, GameManager.Instance.menuBlendTime, Color.black);
    }

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () {
        // Runs on the first Update only, so later changes to levelNumber are not shown on the
        // label.
        if (update)
        {
            update = false;

            levelNumberText.text = levelNumber.ToString();
            this.transform.name = levelNumber + " Level";
        }
       
	}

    public void SetLocked(bool pLocked)
    {
        locked = pLocked;
        lockedObjects.SetActive(pLocked);
        // Exactly one of the two object groups is active at any time.
        unlockedObjects.SetActive(pLocked == false);
        
    }
}
