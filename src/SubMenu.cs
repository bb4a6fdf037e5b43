/*
 * Fades a menu panel in and out. FadeIn and FadeOut start an iTween value tween from 0 to 1 or
 * back over menuBlendTime. SlidePercentage stores each step's value, Update copies it into the
 * panel alpha, and a finished fade-out deactivates the object.
 */
using UnityEngine;

public class SubMenu : MonoBehaviour {

    UIPanel panel;
    float alpha;

    public int myState;

	// Use this for initialization
	void Start () {
        panel = GetComponent<UIPanel>();
        // The panel starts invisible, so the first fade rises from 0.
        panel.alpha = 0;
        iTween.Init(gameObject);
	}

    void OnEnable()
    {

        // Every activation starts a fade-in, including the SetActive(true) in MainMenu.SetMenu.
        FadeIn();
    }

	// Update is called once per frame
	void Update () {
        panel.alpha = alpha;
	}

    public void FadeIn()
    {
        // Stopping first lets a new fade replace one still in progress instead of both writing
        // alpha.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", GameManager.Instance.menuBlendTime, "easetype", iTween.EaseType.linear, "onupdate", "SlidePercentage", "OnComplete", "EnableMe"));
    }

    public void FadeOut()
    {
        iTween.Stop(gameObject);
        // The completion callback deactivates the menu once alpha has reached 0.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", GameManager.Instance.menuBlendTime, "easetype", iTween.EaseType.linear, "onupdate", "SlidePercentage", "OnComplete", "DisableMe"));
    }

    void SlidePercentage(float p)
    {

        alpha = p;
    }

    void DisableMe()
    {
        gameObject.SetActive(false);
    }
}
