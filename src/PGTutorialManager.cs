/*
 * Shows the tutorial root, turns on two steps after 1 and 2 seconds, and at 4 seconds hides all
 * three and stores Tutorial = 1 in data storage. The timing goes through the board's TimedMethod,
 * so PGBoard.inst must exist.
 */
using UnityEngine;

public class PGTutorialManager : MonoBehaviour
{
	public static PGTutorialManager inst = null;
	
	void Awake()
	{
		inst = this;
	}	
		
	void OnDestroy()
	{
		inst = null;
	}
	
	public GameObject tutorialMain;
	public GameObject tut1;
	public GameObject tut2;
	
	public void ShowTutorial()
	{
		tutorialMain.SetActive(true);
		PGBoard.inst.TimedMethod(1, delegate() {
			tut1.SetActive(true);
		});
		PGBoard.inst.TimedMethod(2, delegate() {
			tut2.SetActive(true);
		});
		PGBoard.inst.TimedMethod(4, delegate() {
			closeTutorial();
		});
	}
	
	void closeTutorial()
	{
		PGSceneManager.inst.DataStorage.SetInt("Tutorial", 1);
		tutorialMain.SetActive(false);
		tut1.SetActive(false);
		tut2.SetActive(false);
	}
}
