/*
 * Runs a level's tasks. It collects them sorted by order, hides their goals and tutorials, and
 * each frame shows at most one pending task message whose conditions are met. Showing a message
 * waits for the task's delay, then reveals its goals and tutorials, fills the message window and
 * moves control to the task's vehicle. The level counts as solved once every task's goals are
 * solved, and LevelCompleted is then called once.
 */
using UnityEngine;
using System.Collections;
using System;

public class CCTaskManager : MonoBehaviour
{
	public CCTask[] tasks;
	
	[HideInInspector]
	public CCMessageWindow messageWindow;
	[HideInInspector]
	public bool isShowingMessage = false;
	
	public bool levelSolved = false;
	public bool levelSolvedDone = false;
	
	public static CCTaskManager _instance = null;
	
	
	public static CCTaskManager Instance()
	{
		return _instance;
	}
	

	
	void Awake()
	{
		_instance = this;
		
		tasks = FindObjectsOfType(typeof(CCTask)) as CCTask[];	
		
		messageWindow = GameObject.Find("01_MessageWindow").GetComponent<CCMessageWindow>();
		
		// Sorting by order sets the sequence in which CheckTasks offers messages, so when several
		// tasks are ready the lowest order shows first.
		Array.Sort(tasks, delegate(CCTask task1, CCTask task2) {	return task1.order.CompareTo(task2.order);	 });
		
		HideTaskGoals();
		HideTutorials();
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		if(!isShowingMessage && !levelSolved)
		{
			CheckTasks();
		}
		
		// levelSolvedDone makes this block run once, even though levelSolved stays true.
		if(levelSolved && !levelSolvedDone) 
		{	
			levelSolvedDone = true;
			CCLevelController.Instance().LevelCompleted(); 
		}
	}
	
	private void HideTutorials()
	{
		for(int t = 0; t < tasks.Length; t++)
		{
			SetTutorials(tasks[t], false);
		}
	}
	
	private void SetTutorials(CCTask pTask, bool pActive)
	{
		if(pTask.Tutorials == null)
		{
			return;	
		}
		
		for(int i = 0; i < pTask.Tutorials.Length;i++)
		{
			pTask.Tutorials[i].gameObject.SetActive(pActive);
		}
	}
	
	private void HideTaskGoals()
	{
		for(int t = 0; t < tasks.Length; t++)
		{
			SetTaskGoals(tasks[t],false);
		}
	}
	
	private void SetTaskGoals(CCTask pTask, bool pActive)
	{
		for(int i = 0; i < pTask.taskGoals.Length;i++)
		{
			pTask.taskGoals[i].gameObject.SetActive(pActive);
		}
	}
	
	private void CheckTasks()
	{
		int tasksSolved = 0;
		
		for(int t = 0; t < tasks.Length;t++)
		{
			// ShowMessage sets isShowingMessage, so later tasks in the same pass wait. Goals are
			// still checked for every task regardless.
			if(!tasks[t].messageShown && !isShowingMessage)
			{
				if(CheckConditionsExist(tasks[t]))
				{
					if(CheckConditions(tasks[t]))
					{
						ShowMessage(tasks[t]);
					}
				}
				else
				{
					ShowMessage(tasks[t]);
				}
			}
			
			bool solved = CheckGoals(tasks[t]);
			tasks[t].taskCompleted = solved;
			if(solved)
			{
				tasksSolved++;
			}
		}
		
		// An empty task list, or tasks with no goals, count as solved here, since CheckGoals
		// returns true for zero goals. CheckGoals reads the solved flags whether or not the goal
		// objects are active.
		if(tasksSolved == tasks.Length)
		{
			levelSolved = true;
		}
	}
	
	private bool CheckConditionsExist(CCTask pTask)
	{
		return pTask.conditions.Length > 0;
	}
	
	private bool CheckConditions(CCTask pTask)
	{
		bool result = true;
		for(int i = 0; i < pTask.conditions.Length; i++)
		{
			if(!pTask.conditions[i].solved)
			{
				result = false;
			}
		}
		return result;
	}
	
	private bool CheckGoals(CCTask pTask)
	{
		bool result = true;
		for(int i = 0; i < pTask.taskGoals.Length; i++)
		{
			if(!pTask.taskGoals[i].solved)
			{
				result = false;
			}
		}
		return result;
	}
		
	private void ShowMessage(CCTask pTask)
	{
		if(CCLevelController.Instance().levelState == LevelState.RUNNING)
		{
			isShowingMessage = true;
			// messageShown is set before the delay, so the task is not offered again while its
			// coroutine waits. Outside RUNNING nothing is marked, and the task is tried again next
			// frame.
			pTask.messageShown = true;
			StartCoroutine(LateShowMessage(pTask));
		}
	}
	
	private IEnumerator LateShowMessage(CCTask pTask)
	{
		yield return new WaitForSeconds(pTask.delay);
		
		SetTaskGoals(pTask, true);
		SetTutorials(pTask, true);
		
		messageWindow.SetWindow(pTask.message,pTask.head);
		
		if(GameManager.Instance.useSound) SoundManager.Instance().PlayAudio("Message");
		
		SetFocus(pTask);
	}
	
	private void SetFocus(CCTask pTask)
	{
		if(pTask.focusVehicle != null)
		{
			CCVehicleController.Instance().SetVehicle(pTask.focusVehicle);
		}
	}
}
