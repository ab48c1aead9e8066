/*
 * Each frame while camComp is enabled, casts a ray from cam up to rayDis and, by the hit object's
 * tag and then its layer, sets the reticle colour and sight text and turns presses of e or right
 * click, q or left click, and r into SendMessage calls on the target, plus ActionDone messages to
 * the action text. Start must run first to find the UI objects. heldItem is filled by SetItem and
 * cleared by DropItem, which goes through RPCDropItem on every client when connected.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class ItemTargeting : MonoBehaviour {

	public Image reticle;
	public Text textComp;
	public float  rayDis = 1;
	public Transform cam;
	public Camera camComp;
    public Transform heldItem;
	private GameObject actionText;
	
	private GameObject curTarget;
	private int useLayer;
	
	// Use this for initialization
	public virtual void  Start (){
		
		useLayer = LayerMask.NameToLayer ("Useable");
		reticle = GameObject.Find("Reticle").GetComponent<Image>();
		textComp = GameObject.Find("SightText").GetComponent<Text>();
		actionText = GameObject.Find ("ActionText");
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	
	if (camComp.enabled) {
		Vector3 outpos = cam.TransformDirection (Vector3.forward);
		RaycastHit obj;
		string[] args;
		// Layer mask for the ray test; unlike the dad version, any hit that passes it is handled
		// by tag first, not by layer.
		int mask = 1051905;
		//send a ray out and test intersections with mask
		if (Physics.Raycast (cam.position, outpos, out obj, rayDis, mask)) {
								
			curTarget = null;
			textComp.text = string.Empty;
			reticle.color = Color.white;
			reticle.color = new Color (reticle.color.r, reticle.color.g, reticle.color.b, 0.25f);
			// Unlike the reset above, curTarget is set for every hit, so the checks below act on
			// whatever layer the mask lets through.
			curTarget = obj.transform.gameObject;
			if(curTarget.layer == 0)
			{
				if (Input.GetKeyDown ("r")){
			if(heldItem)
				DropItem ();
					}
			}
            // Tagged objects are handled first whatever their layer, so the layer-20 branch below
            // only sees untagged ones.
            if (curTarget.tag != "Untagged") {//if we hit something that isn't default
				reticle.color = Color.green;
				reticle.color = new Color (reticle.color.r, reticle.color.g, reticle.color.b, 0.75f);

                textComp.text = curTarget.name;
                if (curTarget.tag == "Use"){//if using on an object
                    if (heldItem){
                        textComp.text = "Use " + heldItem.gameObject.name.Substring(0, heldItem.gameObject.name.Length-5) + " on " + curTarget.name;
						if (Input.GetKeyDown ("e") || Input.GetMouseButtonDown (1)){
						args = new string[2];
						args[0] = heldItem.gameObject.name;
						args[1] = gameObject.name;
						// The action message is posted before UseInteract; the held item stays
						// held.
						actionText.SendMessage("ActionDone", "You Use " + heldItem.gameObject.name.Substring(0, heldItem.gameObject.name.Length-5) +" on the " + curTarget.name);
						obj.transform.gameObject.SendMessage("UseInteract", args);
						}
				}
				}
				else{ //you are grabbing the object
                    textComp.text = curTarget.tag + " " + curTarget.name;
                    // Grab on layer 20 falls to the else branch, where the layer check blocks any
                    // action, so those objects only show a prompt.
                    if (curTarget.tag == "Grab" && curTarget.layer != 20){
                        textComp.text = curTarget.tag + " " + curTarget.name.Substring(0, curTarget.name.Length-5);
                        if (Input.GetKeyDown ("e") || Input.GetMouseButtonDown (1)){
						actionText.SendMessage("ActionDone", "You Grab the " + curTarget.name.Substring(0, curTarget.name.Length-5));
						if(heldItem)
							DropItem();
						obj.transform.gameObject.SendMessage("Interact", this.transform);
						}
					}
				    else {
                        if (Input.GetKeyDown ("e") || Input.GetMouseButtonDown (1)){
							if(curTarget.layer != 20){
								// A held Baby Key used on Cabinet (Locked) unlocks it. Destroy
								// takes effect only after this frame's Update, so DropItem can
								// still reach the key and clear heldItem.
								if(curTarget.name == "Cabinet (Locked)" && heldItem != null && heldItem.name.Substring(0, heldItem.name.Length-5) == "Baby Key"){								
								curTarget.SendMessage ("UnlockCabinet");
								Destroy(heldItem.gameObject);
								DropItem();
								}else{
								actionText.SendMessage("ActionDone", "You " + curTarget.tag + " the " + curTarget.name);
								obj.transform.gameObject.SendMessage("Interact");
								}
						    }
							}

					    
				    }	                          
                }
			} else if(curTarget.layer == 20){
				// Untagged layer-20 objects get the yellow reticle and can be picked up with q or
				// left click.
				textComp.text = curTarget.name;
				reticle.color = Color.yellow;
				reticle.color = new Color (reticle.color.r, reticle.color.g, reticle.color.b, 0.75f);
			    if (Input.GetKeyDown ("q") || Input.GetMouseButtonDown (0)){
					if(curTarget.tag != "Grab")
						actionText.SendMessage("ActionDone", "You Pick Up the " + curTarget.name);
					else
						actionText.SendMessage("ActionDone", "You Pick Up the " + curTarget.name.Substring(0, curTarget.name.Length-5));
					obj.transform.gameObject.SendMessage("PickUp", this.transform);
				}
			}
		}else{
			curTarget = null;
			textComp.text = string.Empty;
			reticle.color = Color.white;
			reticle.color = new Color (reticle.color.r, reticle.color.g, reticle.color.b, 0.25f);
			if (Input.GetKeyDown ("r")){
				if(heldItem)
					DropItem ();
			}
		}
	}
}
	
	/// <summary>
	/// Takes hold of the object named inputName only when nothing is held, sends it Grab, and only
	/// on the owning client moves it to layer 2.
	/// </summary>
	public virtual void  SetItem ( String inputName ){
		if (heldItem == null) {
			GameObject obj = GameObject.Find (inputName);
			heldItem = obj.transform;
			heldItem.gameObject.SendMessage ("Grab");
			if(gameObject.GetComponent<PhotonView>().isMine)
			obj.layer = 2;
		}
	}


	/// <summary>
	/// The owner also checks heldItem, so a drop with nothing held only clears the field; a held
	/// Baby Key is reported as used, not dropped.
	/// </summary>
	[PunRPC]
	public virtual void RPCDropItem()
	{
		if(GetComponent<PhotonView> ().isMine && heldItem)
				{
			if(heldItem.name.Substring(0, heldItem.gameObject.name.Length-5) == "Baby Key")
				actionText.SendMessage ("ActionDone", "You Use the " + heldItem.name.Substring(0, heldItem.gameObject.name.Length-5));
			else
				actionText.SendMessage ("ActionDone", "You Drop the " + heldItem.name.Substring(0, heldItem.gameObject.name.Length-5));
						heldItem.gameObject.SendMessage ("Drop");
				}
				heldItem = null;
			       }
			/// <summary>
			/// The offline path tolerates a null heldItem; the connected path calls RPCDropItem on
			/// all clients through this object's PhotonView.
			/// </summary>
			public virtual void DropItem ()
			{
				if(PhotonNetwork.connected)
				{
					GetComponent<PhotonView>().RPC("RPCDropItem", PhotonTargets.All, null);
				}else{
				   if(heldItem)
						heldItem.gameObject.SendMessage ("Drop");
					   heldItem = null;
				}
		    }


}
