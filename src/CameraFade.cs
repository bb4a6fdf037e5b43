using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen to a colour, loads a level while fully covered, then fades back in. It survives
/// loads because the base class calls DontDestroyOnLoad.
/// </summary>
public class CameraFade : Singleton<CameraFade>
{
	private Texture2D m_FadeTexture;							// Texture that will overlay the screen
	public Color m_CurrentScreenOverlayColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);	// Default starting color: black and fully transparent

	private int m_FadeGUIDepth = -5000;								// GUI layer depth on which the overlay will be drawn
	private string m_LevelName = string.Empty;									// Name of level we're going to load after fade out
	private int m_LevelIndex;
	private bool m_Fading;										// Flag that indicates whether or not a fade is currently happening
	private GUIStyle m_BackgroundStyle = new GUIStyle();

	public static bool Fading{
		get{
			return Instance.m_Fading;
		}
	}

	public override void Awake()
	{
		base.Awake();

		// A 1x1 texture whose single pixel is recoloured and stretched over the whole screen by
		// the style.
		m_FadeTexture = new Texture2D(1, 1);
		m_BackgroundStyle.normal.background = m_FadeTexture;
		SetScreenOverlayColor(m_CurrentScreenOverlayColor);
	}


	void OnGUI()
	{
		// While a fade is running ...
		if (Fading){
			SetScreenOverlayColor(m_CurrentScreenOverlayColor);							// ... recalculate colors and background textures ...
			GUI.depth = m_FadeGUIDepth;														// ... set the GUI depth ...
			// The rect starts 10 pixels outside the top-left corner, so the overlay reaches every
			// edge.
			GUI.Label(new Rect(-10, -10, Screen.width+10, Screen.height+10), m_FadeTexture, m_BackgroundStyle);	// ... and draw the texture to cover the whole screen
		}
	}


	// Method to keep the m_BackgroundStyle normal.background texture property in sync with whatever the mCurrentScreenOverlayColor is
	public void SetScreenOverlayColor(Color newScreenOverlayColor)
	{
		m_CurrentScreenOverlayColor = newScreenOverlayColor;
		m_FadeTexture.SetPixel(0, 0, m_CurrentScreenOverlayColor);
		m_FadeTexture.Apply();
	}

	private IEnumerator Fade(float aFadeOutTime, float aFadeInTime){
		//fade out scene
		float t = 0.0f;
		while(t < 1.0f){
			yield return new WaitForEndOfFrame();
			// With aFadeOutTime 0.5 at 60 fps, alpha rises about 0.033 per frame and is opaque
			// after about 30 frames.
			t = Mathf.Clamp01(t + Time.deltaTime / aFadeOutTime);
			m_CurrentScreenOverlayColor.a =  t;
		}

		m_CurrentScreenOverlayColor.a =  1f;
		//load scene
		if(m_LevelName != string.Empty){
			// The coroutine keeps running after the load because this object is not destroyed with
			// the old scene.
			Application.LoadLevel(m_LevelName);
		}else{
			Application.LoadLevel(m_LevelIndex);
		}

		//fade in scene
		while(t > 0.0f){
			yield return new WaitForEndOfFrame();
			t = Mathf.Clamp01(t - Time.deltaTime / aFadeInTime);
			m_CurrentScreenOverlayColor.a =  t;
		}

		m_CurrentScreenOverlayColor.a =  0f;

		//fading done
		m_Fading = false;
	}

	private void StartFade(float aFadeOutTime, float aFadeInTime){
		// Set before the coroutine starts, so a second LoadLevel in the same frame is ignored.
		m_Fading = true;
		StartCoroutine(Fade(aFadeOutTime, aFadeInTime));
	}

	public static void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor){
		if(Fading){
			return;
		}

		Instance.m_CurrentScreenOverlayColor = aColor;
		// Only the tint is taken from aColor; the fade always starts transparent.
		Instance.m_CurrentScreenOverlayColor.a = 0f;
		Instance.m_LevelName = aLevelName;
		Instance.StartFade(aFadeOutTime, aFadeInTime);
	}

	public static void LoadLevel(int aLevelIndex, float aFadeOutTime, float aFadeInTime, Color aColor){
		if(Fading){
			return;
		}

		Instance.m_LevelName = string.Empty;
		Instance.m_LevelIndex = aLevelIndex;
		Instance.m_CurrentScreenOverlayColor = aColor;
		Instance.m_CurrentScreenOverlayColor.a = 0f;
		Instance.StartFade(aFadeOutTime, aFadeInTime);
	}
}
