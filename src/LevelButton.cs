using UnityEngine;

public class LevelButton : MonoBehaviour 
{
	//GameObject que esta desactivado cuando no has terminado el nivel
	public GameObject unFinished;
	public GameObject isFinished;
	
	//Si has terminado el nivel
	private int finishedOrNot;
	
	//Que numero de level es
	public int levelButton = 1;
	
	/// <summary>
	/// levelButton is 1-based. A world outside 0 to 4 keeps the previous value of finishedOrNot.
	/// </summary>
	void OnEnable ()
	{
		switch(GameInfo.Instance.WorldSelected)
		{
			case 0:
				finishedOrNot = GameInfo.Instance.DomainTut[levelButton-1];
			break;
			
			case 1:
				finishedOrNot = GameInfo.Instance.DomainDay[levelButton-1];
			break;
			
			case 2:
				finishedOrNot = GameInfo.Instance.DomainDusk[levelButton-1];
			break;
			
			case 3:
				finishedOrNot = GameInfo.Instance.DomainNight[levelButton-1];
			break;
			
			case 4:
				finishedOrNot = GameInfo.Instance.DomainDawn[levelButton-1];
			break;
			
		}
		// unFinished stays visible in both cases. isFinished is shown on top of it only once the
		// level is done.
		if(finishedOrNot == 0)
		{
			unFinished.SetActive(true);
			isFinished.SetActive(false);
		}
		else
		{
			unFinished.SetActive(true);
			isFinished.SetActive(true);
		}
	}
}
