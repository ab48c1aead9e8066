/*
 * Keeps a running count of dishes from AddDish and SubtractDish messages and marks the chore done
 * when the count reaches `totalDishes`. On the isDad player, the first dish added announces the
 * chore start. Completion announces the finish and asks the "Dad" object for a random power-up.
 */
using UnityEngine;

[System.Serializable]
public class DishwareCount : MonoBehaviour
{
	public int curDishCount;

	public int totalDishes;

	public bool isDone;
	
	public GameObject gSC;
	
	public int choreNumber;
	public bool isChore;
	private bool choreStarted;

	private GameObject bigAction;
	private GameObject smallAction;
	private GameObject smallerAction;
	private PhotonNetworkManager netManager;

    public string smallActionMessage = "Put all the dishes away!";

    public void Start ()
	{ 
		gSC = GameObject.Find("GameStateController");
		bigAction = GameObject.Find("CenterBig");
		smallAction = GameObject.Find("CenterSmall");
		smallerAction = GameObject.Find("CenterSmaller");
		netManager = GameObject.Find("NetworkManager").GetComponent<PhotonNetworkManager>();
	}

    public void AddDish ()
    {
		// `choreStarted` is only set on the isDad player, so other players keep skipping the
		// announcement while still counting dishes.
		if(!choreStarted && netManager.isDad)
		{
		bigAction.SendMessage("ActionDone", "Chore Started");
		smallAction.SendMessage("ActionDone", smallActionMessage);
		bigAction.SendMessage("PlaySound", 0);
		choreStarted = true;
		}
        curDishCount++;
		CheckIfDone();
    }
	
	public void SubtractDish ()
	{
		curDishCount--;
		CheckIfDone();
	}
	
	public void StartChore ( int input  ){
		choreNumber = input;
		isChore = true;
	}
	
	public void CheckIfDone ()
	{
		// `isDone` is never cleared, so the reward fires once; removing dishes afterwards does not
		// undo it.
		if(curDishCount >= totalDishes && !isDone)
		{
			isDone = true;
			if(netManager.isDad)
			{
				bigAction.SendMessage("ActionDone", "Chore Completed");
				GameObject.Find("Dad").SendMessage("RandomPowerUp");
				bigAction.SendMessage("PlaySound", 0);
			}
		}
	}
}
