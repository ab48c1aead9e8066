/*
 * Sets up a spawned networked player and renames it to newObjName. On the client that owns its
 * PhotonView, it enables the camera, audio listener, movement, and any assigned targeting and
 * crouch parts. It tags that camera MainCamera so Camera.main finds the local player's view. For
 * the dad it sends two opening messages to the center text objects. For an object named Baby it
 * calls ToggleOwner on the controller after five seconds.
 */
using UnityEngine;

[System.Serializable]
public class NetworkHelper : MonoBehaviour
{
    public string newObjName;
    public Camera cam;
    public AudioListener aud;
    public GameObject animObj;
    public ItemTargeting targetor;
    public DadItemTargeting targetor2;
    public InGameMenuHelper igmh;
    public Crouch croucher;
    public PhotonView photonView;
    public Collider triggerCol;
    public bool isDad;
    private UnityEngine.CharacterController charCont;
    private UnityStandardAssets.Characters.FirstPerson.FirstPersonController fpsCont;
    public virtual System.Collections.IEnumerator Start()
    {
        this.gameObject.name = this.newObjName;
        this.charCont = this.GetComponent<UnityEngine.CharacterController>();
        this.fpsCont = this.GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        this.photonView = this.GetComponent<PhotonView>();
        if (this.photonView.isMine)
        {
            this.gameObject.layer = 19;
            // Optional references are tested with Unity's object-to-bool check, so unassigned ones
            // are skipped.
            if (this.triggerCol)
                this.triggerCol.enabled = false;
            this.cam.enabled = true;
            this.igmh.SendMessage("SetOwned");
            this.cam.gameObject.tag = "MainCamera";
            if (this.isDad)
            {
                GameObject.Find("CenterBig").SendMessage("ActionDone", "Watch Your Son!");
                GameObject.Find("CenterSmall").SendMessage("ActionDone", "Mom should be home by 4");
            }

            this.aud.enabled = true;
            this.charCont.enabled = true;
            this.fpsCont.enabled = true;
            if (this.targetor)
                this.targetor.enabled = true;
            if (this.targetor2)
                this.targetor2.enabled = true;
            if (this.croucher)
                this.croucher.SendMessage("SetOwned");
            this.animObj.SendMessage("ToggleOwner");
            if (this.newObjName == "Baby")
            {
                yield return new WaitForSeconds(5.0F);
                this.fpsCont.ToggleOwner();
            }
        }
    }

    public virtual void Main()
    {
    }
}
