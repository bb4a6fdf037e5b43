/*
 * Lazily finds or creates the single instance of T and keeps it across scene loads, destroying any
 * later duplicate in Awake.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	
	protected static T instance;
	
	public static T Instance {
       get {
			if(instance == null){
				// Creates a new GameObject carrying T when none exists in the scene.
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null){
					GameObject singleObject = new GameObject ();
					instance = singleObject.AddComponent<T>();
				}
			}
			return instance;
       }
	}
	
	public virtual void Awake(){
		DontDestroyOnLoad(this.gameObject);	
		if(instance == null){
			instance = this as T;
		}else if(instance != this as T){
			Destroy(this.gameObject);	
		}
	}
	
}
