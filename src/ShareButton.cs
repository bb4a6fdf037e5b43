/*
 * Share flyout of Facebook, Twitter and mail buttons. ToggleShare slides each button in by playing
 * its animation forward, or out by playing it backward from its end. Presses are ignored while any
 * of the three animations is running, and Update deactivates a button once its outgoing animation
 * has stopped. The press handlers log an analytics event and pass a title, a message containing
 * GameManager.gameLink and a label to the Android bridge.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {

    public Animation twitterButton;
    public Animation facebookButton;
    public Animation mailButton;

    bool facebookGone;
    bool twitterGone;
    bool mailGone;

	// Use this for initialization
	void Start () {

        facebookGone = false;
        twitterGone = false;
        mailGone = false;

        // All three start hidden, so the first ToggleShare slides them in.
        facebookButton.gameObject.SetActive(false);
        twitterButton.gameObject.SetActive(false);
        mailButton.gameObject.SetActive(false);

	}
	
	// Update is called once per frame
	void Update () {

        // The Gone flag tells a finished slide-out from a finished slide-in, and only a finished
        // slide-out hides the object.
        if (!facebookButton.isPlaying && facebookGone)
        {
            facebookGone = false;
            facebookButton.gameObject.SetActive(false);
        }
        if (!twitterButton.isPlaying && twitterGone)
        {

            twitterGone = false;
            twitterButton.gameObject.SetActive(false);
        }
        if (!mailButton.isPlaying && mailGone)
        {
            mailGone = false;
            mailButton.gameObject.SetActive(false);
        }
		
	}

    public void ToggleShare()
    {
        // Blocking presses mid-animation keeps the activeSelf checks below in step with what the
        // clips show.
        if (!facebookButton.isPlaying && !twitterButton.isPlaying && !mailButton.isPlaying)
        {
            // Each button is flipped from its own active state: hidden ones slide in and shown
            // ones slide out.
            if (!facebookButton.gameObject.activeSelf)
            {
                facebookButton.gameObject.SetActive(true);
                facebookButton["FacebookButton"].speed = 1;
                facebookButton.Play("FacebookButton");
            }
            else
            {
                // Setting the time to the clip length with speed -1 runs the clip from end to
                // start.
                facebookButton["FacebookButton"].time = facebookButton["FacebookButton"].length;
                facebookButton["FacebookButton"].speed = -1;
                facebookButton.Play("FacebookButton");
                facebookGone = true;
            }

            if (!twitterButton.gameObject.activeSelf)
            {
                twitterButton.gameObject.SetActive(true);
                twitterButton["TwitterButton"].speed = 1;
                twitterButton.Play("TwitterButton");
            }
            else
            {
                twitterButton["TwitterButton"].time = twitterButton["TwitterButton"].length;
                twitterButton["TwitterButton"].speed = -1;
                twitterButton.Play("TwitterButton");
                twitterGone = true;
            }

            if (!mailButton.gameObject.activeSelf)
            {
                mailButton.gameObject.SetActive(true);
                mailButton["MailButton"].speed = 1;
                mailButton.Play("MailButton");
            }
            else
            {
                mailButton["MailButton"].time = mailButton["MailButton"].length;
                mailButton["MailButton"].speed = -1;
                mailButton.Play("MailButton");
                mailGone = true;
            }
        }
    }

    

    public void PressFacebook()
    {
        FlurryAnalytics.Instance().LogEvent("Action: Share Facebook");
        // The Facebook and Twitter messages end with a hashtag after the link; the mail text below
        // leaves it out.
        AndroidBridgeManager.Instance().ShareLinkFacebook("Construction Crew", "Awesome game! Construction Crew for Android: " + GameManager.Instance.gameLink + " #ConstructionCrew", "Share");
    }

    public void PressTwitter()
    {
        FlurryAnalytics.Instance().LogEvent("Action: Share Twitter");
        AndroidBridgeManager.Instance().ShareLinkTwitter("Construction Crew", "Awesome game! Construction Crew for Android: " + GameManager.Instance.gameLink + " #ConstructionCrew", "Share");
    }

    public void PressMail() {
        FlurryAnalytics.Instance().LogEvent("Action: Share Mail");
        AndroidBridgeManager.Instance().ShareMail("Construction Crew", "Awesome game! Construction Crew for Android: " + GameManager.Instance.gameLink, "Share");
    }
}
