/*
 * Wraps calls from Unity into a native Android Java bridge class. Awake registers this instance
 * and caches the current Unity player activity in a static field. Each public method then creates
 * a handle to the bridge class and calls one of its static methods with that activity as the first
 * argument, so Awake must run before any toast or share call.
 */
using UnityEngine;

public class AndroidBridgeManager : MonoBehaviour
{

		//### Android java native functions ###
		private static AndroidJavaObject playerActivityContext = null;
		public static AndroidBridgeManager _instance;
		/// <summary>
		/// The numeric value of each member is passed to the Java side as the toast duration
		/// argument: SHORT as 0 and LONG as 1.
		/// </summary>
		public enum ToastLength
		{
				SHORT,
				LONG
		}

		//### singleton access ###

		public static AndroidBridgeManager Instance ()
		{
				if (_instance == null) {
						_instance = FindObjectOfType (typeof(AndroidBridgeManager)) as AndroidBridgeManager;
				}
				
				return _instance;
		}

		// Initialize pointer to outer java class (needed for native class access)
		void Awake ()
		{
				_instance = this;
		
				// getting context
				AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				playerActivityContext = player.GetStatic<AndroidJavaObject> ("currentActivity");
		}

		public void MakeToast (string pMessage, ToastLength pToastLength)
		{
				AndroidJavaClass bridge = new AndroidJavaClass ("de.alderen.androidbridge.AndroidBridge");
				bridge.CallStatic ("showMessage", playerActivityContext, pMessage, (int)pToastLength);
		}

		public void ShareMail(string subject, string text, string chooserText){
			AndroidJavaClass bridge = new AndroidJavaClass ("de.alderen.androidbridge.AndroidBridge");
			bridge.CallStatic ("ShareMail", playerActivityContext, subject, text, chooserText);
		}

		public void ShareLinkFacebook(string subject, string text, string chooserText){
			AndroidJavaClass bridge = new AndroidJavaClass ("de.alderen.androidbridge.AndroidBridge");
			bridge.CallStatic ("ShareFacebook", playerActivityContext, subject, text, chooserText);
		}

		public void ShareLinkTwitter(string subject, string text, string chooserText){
			AndroidJavaClass bridge = new AndroidJavaClass ("de.alderen.androidbridge.AndroidBridge");
			bridge.CallStatic ("ShareTwitter", playerActivityContext, subject, text, chooserText);
		}

}
