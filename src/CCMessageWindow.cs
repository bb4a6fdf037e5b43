/*
 * Shows a message panel by setting its alpha and hides the rest of the GUI while the panel is up.
 */
using UnityEngine;

public class CCMessageWindow : MonoBehaviour
{
	public UILabel head, text;
	UIPanel window;

	void Awake()
	{
		window = GetComponent<UIPanel>();

		HideWindow();
	}
	
	void Start()
	{
	
	}

	void Update()
	{
	
	}

	public void HideWindow()
	{
		window.alpha = 0;
	}

	public void SetWindow(string pMessage, string pHead)
	{
		head.text = pHead;
		text.text = pMessage;
		window.alpha = 1;
		
		CCGUI.Instance().SetGUIVisibilty(false);
	}

	public void CloseWindow()
	{
		HideWindow();
		// isShowingMessage is cleared 0.25 s later by calling setMessageShowingFalse by name, so
		// renaming that method breaks the call.
		Invoke("setMessageShowingFalse", 0.25f);
		CCGUI.Instance().SetGUIVisibilty(true);
	}

	void setMessageShowingFalse()
	{
		CCTaskManager.Instance().isShowingMessage = false;
	}
}
