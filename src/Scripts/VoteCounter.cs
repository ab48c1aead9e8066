/*
 * Counts rematch votes across both clients and asks the network manager for a rematch once two
 * votes arrive.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class VoteCounter : MonoBehaviour
{
	public GameObject netManager;

	public int voteCount;
	public Text txt;

	public PhotonView netView;

	public bool voted;

	public Button rematchBtn;
	public Image rematchImg;

	public void Start()
	{
		txt = GetComponent<Text> ();
		netManager = GameObject.Find ("NetworkManager");
		netView = GetComponent<PhotonView> ();
	}

	[PunRPC] public void AddVote()
	{
		voteCount++;
		txt.text = voteCount.ToString();

		// AddVote runs on every client, so each client sends Rematch to its own manager locally.
		if(voteCount == 2)
			netManager.SendMessage ("Rematch");
	}

	public void btnPress()
	{
		// voted limits each client to a single vote.
		if(voted == false)
		{
			netView.RPC("AddVote", PhotonTargets.All);

			rematchBtn.interactable = false;
			rematchImg.color = Color.green;

			voted = true;
		}
	}
}
