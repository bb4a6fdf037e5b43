/*
 * Holds data for one level task: message text, order and delay, conditions that gate the message,
 * and goals that complete it.
 */
using UnityEngine;

[System.Serializable]
public class CCTask : MonoBehaviour
{
	public int order = 0;
	
	public float delay = 0.0f;
	
	public string head;
	
	public string message;
	
	public CCGoal[] conditions;
	
	public CCVehicle focusVehicle;
	
	public CCGoal[] taskGoals;
	
	public GameObject[] Tutorials;
	
	[HideInInspector]
	public bool messageShown = false;
	
	public bool taskCompleted = false;
}
