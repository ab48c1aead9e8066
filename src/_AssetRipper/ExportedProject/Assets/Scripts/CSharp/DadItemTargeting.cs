/*
 * Each frame while camComp is enabled, casts a ray forward from cam up to rayDis and, by the hit
 * object's layer and tag, sets the reticle colour and sight text and turns presses of e or right
 * click, q or left click, and r into SendMessage calls on the target, plus ActionDone messages to
 * the action text object. Start must run first, since it finds the UI objects and spawns the baby
 * stat panel that Update touches every frame. heldItem is the shared state: SetItem fills it, and
 * DropItem clears it directly offline or through RPCDropItem on every client when connected.
 * Layer-11 targets are handled only when isDad is set.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
            
[System.Serializable]
public class DadItemTargeting : MonoBehaviour
{
				public Image reticle;
				public Text textComp;
				/// <summary>
				/// Maximum ray length in world units; anything farther counts as a miss.
				/// </summary>
				public float  rayDis = 1;
				public Transform cam;
				public Camera camComp;
				/// <summary>
				/// Item currently carried, or null; filled only by SetItem and cleared by
				/// RPCDropItem or by the offline branch of DropItem.
				/// </summary>
				public Transform heldItem;
				/// <summary>
				/// Gates the layer-11 branch of Update; without it those targets get no reticle
				/// change, text or actions.
				/// </summary>
				public bool isDad;
				/// <summary>
				/// Replaced in Start by a fresh instance of babyStatObjPrefab, so any Inspector
				/// value here is overwritten.
				/// </summary>
				public GameObject babyStatObj;
				public GameObject babyStatObjPrefab;
				private GameObject actionText;
				/// <summary>
				/// Object under the reticle this frame; it is reset to null on each ray test, so it
				/// never carries over from an earlier frame.
				/// </summary>
				private GameObject curTarget;
				private int useLayer;
				private PhotonView netView;	
			
				public virtual void Start ()
				{
								// DropItem sends its RPC through this view, so a PhotonView must
								// sit on the same GameObject.
								netView = GetComponent<PhotonView>();	
					useLayer = LayerMask.NameToLayer ("Useable");
								reticle = GameObject.Find ("Reticle").GetComponent<Image> ();
								textComp = GameObject.Find ("SightText").GetComponent<Text> ();
				// With worldPositionStays false, the panel keeps its prefab-local layout under
				// InGameElements instead of being shifted to preserve its world position.
				babyStatObj = GameObject.Instantiate(babyStatObjPrefab);
				babyStatObj.transform.SetParent(GameObject.Find("InGameElements").transform, false);
								actionText = GameObject.Find ("ActionText");
				}
			
				public virtual void Update ()
				{
								// All targeting, including dropping with r, is skipped while the
								// camera is disabled.
								if (camComp.enabled) {
										Vector3 outpos = cam.TransformDirection (Vector3.forward);
										RaycastHit obj;
										string[] args;
										// Layer mask for the ray test; a hit on a layer that none
										// of the branches below recognise only hides the baby
										// panel.
										int mask = 1314049;
										//send a ray out and test intersections with mask
										if (Physics.Raycast (cam.position, outpos, out obj, rayDis, mask)) {

												// Reset to the idle state first (no target, empty
												// text, white reticle at alpha 0.25); only the
												// branches for recognised layers override it.
												curTarget = null;
												textComp.text = string.Empty;
												reticle.color = Color.white;
												// Color.white is assigned on the line above so this
												// line keeps white RGB and lowers only the alpha.
												reticle.color = new Color (reticle.color.r, reticle.color.g, reticle.color.b, 0.25f);
												//if object hit is on default layer (layer 0)
												if (obj.transform.gameObject.layer == 0) {
														// A default-layer hit behaves like a miss for r: any
														// held item is dropped.
														if (Input.GetKeyDown ("r")) {
							if(heldItem)
                                                                DropItem ();
							}
												}

												if (obj.transform.gameObject.layer == 8) {
														curTarget = obj.transform.gameObject;
							// The stat panel shows only for a layer-8 object named exactly Baby.
							if(curTarget.name.Equals("Baby"))
								babyStatObj.SetActive(true);
							else
								babyStatObj.SetActive(false);

							// Untagged layer-8 objects keep the idle reticle and empty text,
							// though curTarget and the panel are still set.
							if(curTarget.tag != "Untagged")
							{
																reticle.color = Color.green;
											reticle.color = new Color(reticle.color.r, reticle.color.g, reticle.color.b, 0.75f);
													textComp.text = curTarget.name;
													if (curTarget.tag == "Use") {
																		if (heldItem) {
												// Drops the last five characters of the held item's
												// name, so held item names must be at least five
												// characters long; for a 10-character name, only the
												// first 5 characters appear.
												textComp.text = "Use " + heldItem.gameObject.name.Substring(0, heldItem.gameObject.name.Length-5) + " on " + curTarget.name;
																						if (Input.GetKeyDown ("e") || Input.GetMouseButtonDown (1)) {


																								// UseInteract receives the held item's full name and
																								// this player's GameObject name; the held item is
																								// not dropped here.
																								args = new string[2];
																								args [0] = heldItem.gameObject.name;
																								args [1] = gameObject.name;
																								obj.transform.gameObject.SendMessage ("UseInteract", args);
																						}
																				}
															} else {//you are grabbing the object
																		// Eat and Drink tags fail this test and reach the
																		// else branch below, which shows only the name.
																		if (curTarget.tag != "Use" && curTarget.tag != "Eat" && curTarget.tag != "Drink") {
																				if (heldItem != null) {
						// The prompt changes only when Cabinet Locks is held while looking at
						// Cabinet or Cabinet (Locked); every other case shows the tag as a verb
						// before the name.
						if(heldItem.name.Substring(0, heldItem.gameObject.name.Length-5) == "Cabinet Locks")
							if(curTarget.name == "Cabinet" || curTarget.name == "Cabinet (Locked)")
							{
								textComp.text = "Use Cabinet Locks on " + curTarget.name;
							}
							else
								textComp.text = curTarget.tag + " " + curTarget.name;
						else
							textComp.text = curTarget.tag + " " + curTarget.name;								
					}else
																						textComp.text = curTarget.tag + " " + curTarget.name;

																				// Grab passes this transform with Interact; every
																				// other tag gets Interact with no argument.
																				if (curTarget.tag == "Grab") {
																						if (Input.GetKeyDown ("e") || Input.GetMouseButtonDown (1)) {
																								actionText.SendMessage ("ActionDone", "You " + curTarget.tag + " the " + curTarget.name);
																								obj.transform.gameObject.SendMessage ("Interact", this.transform);
																						}
																				} else {
																						if (Input.GetKeyDown ("e") || Input.GetMouseButtonDown (1)) {
																								if (heldItem != null) {
						// Repeats the cabinet test from the prompt above, so the text and the
						// action agree.
						if(heldItem.name.Substring(0, heldItem.gameObject.name.Length-5) == "Cabinet Locks" && (curTarget.name == "Cabinet" || curTarget.name == "Cabinet (Locked)"))
							{
								actionText.SendMessage ("ActionDone", "You Lock the " + curTarget.name);
								curTarget.SendMessage("LockCabinet");
							}
							else
							{
								actionText.SendMessage ("ActionDone", "You " + curTarget.tag + " the " + curTarget.name);
								obj.transform.gameObject.SendMessage ("Interact");
							}
					}else{
						actionText.SendMessage ("ActionDone", "You " + curTarget.tag + " the " + curTarget.name);
						obj.transform.gameObject.SendMessage ("Interact");

								}
																						}
																				}
																		} else {
																				// Eat and Drink targets only show their name; no key
																				// in this branch acts on them.
																				textComp.text = curTarget.name;
																		}

															}
                                                                }
												}

							//Dad only stuff
												else if (obj.transform.gameObject.layer == 11 && isDad) {

				// The Baby check above runs only for layer 8, so the panel is hidden here.
				babyStatObj.SetActive(false);

														curTarget = obj.transform.gameObject;
														reticle.color = Color.yellow;
														reticle.color = new Color (reticle.color.r, reticle.color.g, reticle.color.b, 0.75f);

														if (curTarget.tag == "Use") {
																if (heldItem) {
								// Unlike the layer-8 Use prompt, the full held item name is shown
								// here.
								textComp.text = "Use " + heldItem.gameObject.name + " on " + curTarget.name;
																		if (Input.GetKeyDown ("e") || Input.GetMouseButtonDown (1)) {

												
																				args = new string[2];
																				args [0] = heldItem.gameObject.name;
																				args [1] = gameObject.name;
																				obj.transform.gameObject.SendMessage ("UseInteract", args);
																		}
																}
														} else {
																if (curTarget.tag != "Untagged" && curTarget.tag != "Eat" && curTarget.tag != "Drink") {
									textComp.text = curTarget.tag + " " + curTarget.name;
									// Food is shown and reported as Grab; for both tags the last
									// five characters of the target name are dropped, and any held
									// item is dropped before Interact is sent with this transform.
									if (curTarget.tag == "Grab" || curTarget.tag == "Food") {
											string actionName = null;
											if(curTarget.tag == "Food")
												actionName = "Grab";
										else
											actionName = curTarget.tag;
											textComp.text = actionName + " " + curTarget.name.Substring(0, curTarget.name.Length-5);
											if (Input.GetKeyDown ("e") || Input.GetMouseButtonDown (1)) {
											actionText.SendMessage ("ActionDone", "You " + actionName + " the " + curTarget.name.Substring(0, curTarget.name.Length-5));
											if(heldItem)
												DropItem();
											obj.transform.gameObject.SendMessage ("Interact", this.transform);
									}
									} else {
											if (Input.GetKeyDown ("e") || Input.GetMouseButtonDown (1)) {
											actionText.SendMessage ("ActionDone", "You " + curTarget.tag + " the " + curTarget.name);
											obj.transform.gameObject.SendMessage ("Interact");
									}
									}
									} else {
										textComp.text = curTarget.name;
								}

								// Pick-up runs for every layer-11 target whatever its tag,
								// including Use and Untagged ones, and comes after the e handling,
								// so both can fire in the same frame.
								if (Input.GetKeyDown ("q") || Input.GetMouseButtonDown (0)) {
					if(curTarget.tag != "Grab")
										actionText.SendMessage ("ActionDone", "You Pick Up the " + curTarget.name);
					else
						actionText.SendMessage ("ActionDone", "You Pick Up the " + curTarget.name.Substring(0, curTarget.name.Length-5));
									obj.transform.gameObject.SendMessage ("PickUp", this.transform);
									}
					} 
						}
                        //grabble layer
						else if(obj.transform.gameObject.layer == 18 || obj.transform.gameObject.layer == 20)
						{
				babyStatObj.SetActive(false);

							curTarget = obj.transform.gameObject;
                            reticle.color = Color.yellow;
                            reticle.color = new Color(reticle.color.r, reticle.color.g, reticle.color.b, 0.75f);
							textComp.text = curTarget.name;
							// Only Grab-tagged names are shortened by five characters; on layers
							// 18 and 20, pick-up needs no tag.
							if(curTarget.tag == "Grab")
								textComp.text = curTarget.name.Substring(0, curTarget.name.Length-5);
							if (Input.GetKeyDown ("q") || Input.GetMouseButtonDown (0)) {
								if(curTarget.tag != "Grab")
									actionText.SendMessage ("ActionDone", "You Pick Up the " + curTarget.name);
								else
									actionText.SendMessage ("ActionDone", "You Pick Up the " + curTarget.name.Substring(0, curTarget.name.Length-5));
								obj.transform.gameObject.SendMessage ("PickUp", this.transform);
							}
						}else
							babyStatObj.SetActive(false);
										} else {
						// Ray hit nothing in range: same idle reset as above, plus hiding the
						// panel and letting r drop the held item.
						curTarget = null;
										babyStatObj.SetActive(false);
										textComp.text = string.Empty;
										reticle.color = Color.white;
										reticle.color = new Color (reticle.color.r, reticle.color.g, reticle.color.b, 0.25f);
										if (Input.GetKeyDown ("r")) {
						if(heldItem)
					DropItem ();
										}
								}
				}
            }
			
				/// <summary>
				/// Takes hold of the object found by inputName only when nothing is held, so a call
				/// while holding is ignored. The object is sent Grab, and only on the owning client
				/// is it moved to layer 2.
				/// </summary>
				public virtual void SetItem (String inputName)
				{
						if (heldItem == null) {
								GameObject obj = GameObject.Find (inputName);
								heldItem = obj.transform;
								heldItem.gameObject.SendMessage ("Grab");
								if (gameObject.GetComponent<PhotonView> ().isMine)
										obj.layer = 2;
						}
				}


			/// <summary>
			/// Runs on every client when sent with PhotonTargets.All. Only the owner posts the drop
			/// message and sends Drop to the item, but every client clears heldItem, so all copies
			/// agree that nothing is held.
			/// </summary>
			[PunRPC]
			public virtual void RPCDropItem()
			{
				if(GetComponent<PhotonView> ().isMine)
				{
					actionText.SendMessage ("ActionDone", "You Drop the " + heldItem.name.Substring(0, heldItem.gameObject.name.Length-5));
					heldItem.gameObject.SendMessage ("Drop");
				}
				heldItem = null;
			}

			/// <summary>
			/// When connected, the drop goes through RPCDropItem on all clients; offline, Drop is
			/// sent and heldItem is cleared directly, with no action text. The offline branch reads
			/// heldItem, which is why callers in Update check it first.
			/// </summary>
			public virtual void DropItem ()
			{
			if(PhotonNetwork.connected)
				netView.RPC("RPCDropItem", PhotonTargets.All, null);
			else
			{
					heldItem.gameObject.SendMessage ("Drop");
					heldItem = null;
			}
				}
}
