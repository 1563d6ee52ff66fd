/*
 * Keeps extra finger tutorials and their GameObject ids in parallel lists, which
 * StopAllExtraTutorials stops and clears together. Start replaces both lists with empty ones.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTAVEL_Tutorials;

public class TutorialManager : MonoBehaviour
{
	public enum Department 
	{
		Tap,
		Swipe		
	}

	public List<FingerTutorial> extarTutorials;
	public List <int> extarTutorialsGO_id;

	void Start()
	{
		extarTutorials = new List<FingerTutorial>();
		extarTutorialsGO_id = new List<int>();

	}

	public void StopAllExtraTutorials()
	{
		if(extarTutorials.Count != 0)
		{
			for(int i =0 ; i < extarTutorials.Count; i++)
			{
				extarTutorials[i].Stop();
			}
			extarTutorials.Clear();
			extarTutorialsGO_id.Clear();		
		}
	}

	public virtual void AddExtraTutorial_Tap(Vector2 position, int gameobgect_id)
	{

	}
}
