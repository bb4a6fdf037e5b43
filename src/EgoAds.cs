/*
 * Shows a downloaded promotion image and opens a downloaded link when clicked. Start launches two
 * independent coroutines for files chosen by index. Each sets its own enabled flag on success and
 * deactivates the whole object on any failure, so a click opens the link only after both downloads
 * succeeded.
 */
using UnityEngine;
using System;
using System.Collections;

public class EgoAds : MonoBehaviour {

	public bool enabledImage;
	public bool enabledLink;
	public string linkurl;
	public UITexture picture;
	public UIButton button;
    public int index = 1;
	// Use this for initialization
	void Start () {
		picture = this.gameObject.GetComponent<UITexture> ();
		button = this.gameObject.GetComponent<UIButton> ();
        LoadImage("http://www.studio-promo.example/egoads/egoad-" + index +".png");
        LoadLink("http://www.studio-promo.example/egoads/egoad-" + index +".txt");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick() {
		if (enabledImage && enabledLink) {
			Application.OpenURL(linkurl);
		}
	}


		
	public void LoadImage (string url)
	{
		StartCoroutine (LoadImageRoutine (url));
	}
	
	IEnumerator LoadImageRoutine(string url) {
		WWW www = new WWW (url);
		yield return www;
		
		if(www.error == null) {
			picture.mainTexture = www.texture;
			enabledImage = true;
		}
		else {
			this.gameObject.SetActive(false);
		}	
	}
	
	public void LoadLink (string url)
	{
		StartCoroutine (LoadLinkRoutine (url));
	}
	
	IEnumerator LoadLinkRoutine(string url) {
		WWW www = new WWW (url);
		yield return www;
		
		// A failed request yields null, so the link is rejected; otherwise surrounding whitespace
		// and line breaks from the text file are removed before validation.
		string link = www.error == null ? www.text.Trim() : null;
		if(link != null && IsWebLink(link)) {
			linkurl = link;
			enabledLink = true;
		}
		else {
			this.gameObject.SetActive(false);
		}	
	}

	private static bool IsWebLink(string link) {
		Uri uri;
		return Uri.TryCreate(link, UriKind.Absolute, out uri)
			&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
	}

}
