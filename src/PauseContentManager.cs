/*
 * Shows one of two image-and-text pairs: index 0 for Puzzle, index 1 for any other value.
 * SetPuzzle and SetDemo store the choice and refresh at once; on enable, it asks the
 * MainController instance to run its ChangeContent.
 */
using UnityEngine;

public class PauseContentManager : MonoBehaviour 
{
	
	public GameObject[] imageObjects;
	public GameObject[] textObjects;
	public string currentContent = "Puzzle";
	
	void OnEnable ()
	{
		
		if (MainController.instance != null)
		{
			MainController.instance.gameObject.SendMessage ("ChangeContent");
		}
		
	}
	
	void ChangeContent ()
	{
		
		// Every entry is hidden first, so only the chosen pair stays visible.
		foreach (GameObject go in imageObjects)
		{
			go.SetActiveRecursively (false);
		}

		foreach (GameObject go in textObjects)
		{
			go.SetActiveRecursively (false);
		}
		
		if (currentContent == "Puzzle")
		{
			
			imageObjects[0].SetActiveRecursively (true);
			textObjects[0].SetActiveRecursively (true);
			
		}
		
		else
		{
			
			imageObjects[1].SetActiveRecursively (true);
			textObjects[1].SetActiveRecursively (true);		
			
		}
		
	}
	
	public void SetPuzzle ()
	{
		currentContent = "Puzzle";
		ChangeContent ();
	}
	
	public void SetDemo ()
	{
		currentContent = "DemoSheet";
		ChangeContent ();
	}
	
	
}
