/*
 * Gates the bonus level behind a visit to a Facebook page. While GameManager's bonus flag is off,
 * the button opens the page and sets returned, and the next gain of focus sets the flag. Once the
 * flag is on, the button logs an analytics event and fades into the Bonus scene, and Update keeps
 * the locked and unlocked visuals in step with the flag.
 */
using UnityEngine;

public class BonusLevel : MonoBehaviour {

    public bool returned;

    public GameObject locked;
    public GameObject unlocked;

    void OnApplicationFocus(bool focusStatus) {

        // Only a focus gain after GotoFB has opened the page counts, and nothing in this class
        // sets returned back to false.
        if(focusStatus && returned) {

            GameManager.Instance.SetBonus(true);
        }
    }


	// Use this for initialization
	void Start () {
	
	}

    public void GotoFB() {

        if(!GameManager.Instance.bonus) {
            returned = true;
            Application.OpenURL("https://www.facebook.com/constructioncrewgame");
        } else {
            FlurryAnalytics.Instance().LogEvent("Action: Bonus Level");

            string levelName = "Bonus";

            GameManager.Instance.isBonusLevel = true;

            GameManager.Instance.gameState = GameManager.GameState.GAME;
            CameraFade.LoadLevel(levelName, GameManager.Instance.menuBlendTime, GameManager.Instance.menuBlendTime, Color.black);
        }
        
    }
	
	// Update is called once per frame
	void Update () {

        if(GameManager.Instance.bonus) {
            unlocked.SetActive(true);
            locked.SetActive(false);
        } else {
            unlocked.SetActive(false);
            locked.SetActive(true);
        }
	}
}
