/*
 * One world tile in the world menu. SetLocked swaps the locked and unlocked visuals, and PlayWorld
 * stores the world in GameManager and opens the level menu, unless the tile is locked. While
 * update is set, Update writes the world's stars out of its level count from GameManager and names
 * the tile, then clears the flag.
 */
using UnityEngine;

public class WorldButton : MonoBehaviour {

    public int worldNumber;
    public int stars;
    public bool locked;
    public bool update;
    
    public UILabel worldNumberText;
    public UILabel starNumberText;

    public GameObject lockedObjects;
    public GameObject unlockedObjects;

    public void SetLocked(bool pLocked)
    {
        locked = pLocked;
        lockedObjects.SetActive(pLocked);
        unlockedObjects.SetActive(pLocked == false);

    }

    public void PlayWorld()
    {
        // A locked tile ignores presses entirely.
        if (!locked)
        {
            GameManager.Instance.currentWorld = worldNumber;
            MainMenu.Instance().SetLevelMenu();
        }
    }

    public void SetStars(int pStars)
    {
        stars = pStars;
        starNumberText.text = pStars.ToString();
    }

	// Use this for initialization
	void Start () {
        


	}
	
	// Update is called once per frame
	void Update () {

        if (update)
        {
            // worldNumber counts from 1 and GameManager's world index from 0; world 3 with 7 stars
            // in 12 levels shows "7/12".
            starNumberText.text = GameManager.Instance.GetStarsInWorld(worldNumber - 1).ToString();
            starNumberText.text += "/";
            starNumberText.text += GameManager.Instance.GetWorldLength(worldNumber -1).ToString();
            // Clearing the flag makes this a one-shot refresh until something sets update again.
            update = false;
            worldNumberText.text = worldNumber.ToString();
            this.transform.name = worldNumber + " World";
        }
	}
}
