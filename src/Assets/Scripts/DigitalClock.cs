/*
 * Shows elapsed game time as HH:MM, where one real second is one game minute. Only the master
 * client computes `timer` from Time.time minus the start offset; the other clients receive it
 * through OnPhotonSerializeView. When the hour reaches 4, the game state controller is sent
 * "DadWins" once.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DigitalClock : MonoBehaviour
{	
	public int hour;
	public int min;
	public GameObject gameStateController;
	
	string convertedTime;
	Text textComp;
	float curretTime;
	public float timer;	
	bool start;
	bool ended;
	float offset;
	
	public void  Start (){
		
		textComp = GetComponent<Text>();
	}
	
	public void  Update (){
		if(start)
		{
			if (PhotonNetwork.isMasterClient)
				timer = Time.time - offset;
			
			// Example: a timer of 125.7 gives min 5 and hour 2, shown as "02:05".
			min = (int)(timer%60);
			hour = (int)((timer/60)%60);
			// Hour 0 is shown as 12, so the clock starts at 12:00.
			if(hour == 0)
				hour = 12;

			convertedTime = hour.ToString("00") + ":" + min.ToString("00");
			
			if(textComp)
				textComp.text = convertedTime;
			
			// The hour is 4 from 240 s to 299 s of play. The `ended` flag in MomsHome makes sure
			// "DadWins" is sent only once.
			if(hour == 4)
				MomsHome();
		}
	}
	
	public void StartTime ()
	{
		start = true;
		offset = Time.time;
	}
	
	public void MomsHome ()
	{
		if(!ended)
		{
			gameStateController.SendMessage("DadWins");
			ended = true;
		}
	}
	
	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		
		// The master client sends its timer; otherwise the received value is read into `timer`.
		if (stream.isWriting && PhotonNetwork.isMasterClient)
            stream.SendNext(timer);
		else
            timer = (float) stream.ReceiveNext();
	}
}
