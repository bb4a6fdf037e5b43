/*
 * Collects its child world buttons in Awake, sorts them by worldNumber in Start and unlocks every
 * one of them.
 */
using UnityEngine;
using System;

public class WorldSelection : MonoBehaviour {

    [SerializeField]
    public WorldButton[] allWorldButtons;

	// Use this for initialization
	void Awake () {

        allWorldButtons = gameObject.GetComponentsInChildren<WorldButton>();
     
	}

    void Start()
    {
        // Sorting happens in Start, after Awake has filled the array.
        Array.Sort(allWorldButtons, (x, y) => x.worldNumber.CompareTo(y.worldNumber));
        
        for(int i = 0; i < allWorldButtons.Length; i++) {
            allWorldButtons[i].SetLocked(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
