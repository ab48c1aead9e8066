/*
 * Lowers the camera and shrinks the CharacterController while the crouch key is held. On release
 * it stands back up only when an upward sphere cast finds at least 1.4 units of headroom. btnDown
 * is read from Left Ctrl on the owning client and synced to others through the Photon stream.
 * Those clients apply the same body and bone changes.
 */
using UnityEngine;

[System.Serializable]
public class Crouch : UnityEngine.MonoBehaviour
{
	public Transform crouchBone;
	public float crouchHeight;
	public Transform cam;
	
	public bool btnDown = false;
	public bool owned = false;
	
	public CharacterController charCont;
	
	private float camStartY;

	public void  Start ()
	{
		camStartY = cam.localPosition.y;
		charCont = GetComponent<CharacterController>();
	}
	
	public void  Update ()
	{
		GetControls();
	
		if (btnDown)
		{
			Vector3 camPos = cam.localPosition;
			camPos.y = camStartY + crouchHeight;
			cam.localPosition = camPos;
			charCont.height = 1.4f;
			charCont.center = new Vector3(0, -0.6f, -0.28f);
		}
		else if (charCont.height == 1.4f)
		{
			RaycastHit hit;
			// Stands if the 0.3-radius sphere hits nothing within 10 units or the hit is more than
			// 1.4 away; otherwise the camera stays low.
			if (!Physics.SphereCast(transform.position, 0.3f, Vector3.up, out hit, 10) || hit.distance > 1.4f)
			{
				charCont.height = 2.8f;
				charCont.center = new Vector3(0, 0.1f, -0.28f);
				Vector3 camPos = cam.localPosition;
				camPos.y = camStartY;
				cam.localPosition = camPos;
			}
			else
			{
				Vector3 camPos = cam.localPosition;
				camPos.y = camStartY + crouchHeight;
				cam.localPosition = camPos;
			}
		}
	}
	
	/// <summary>
	/// Runs after the Animator has posed the skeleton, so the bone offset is not overwritten by
	/// animation that frame.
	/// </summary>
	public void  LateUpdate ()
	{
		if (btnDown)
		{
			Vector3 bonePos = crouchBone.localPosition;
			bonePos.z = crouchHeight;
			crouchBone.localPosition = bonePos;
		}
	}
	
	public void  GetControls ()
	{
		if (owned)
		{
			btnDown = Input.GetKey(KeyCode.LeftControl);
		}
	}
	
	public void  SetOwned ()
	{
		owned = true;
	}
	
	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		bool syncBtnDown = false;
	
		if (stream.isWriting)
		{	
			syncBtnDown = btnDown;
			
			stream.Serialize(ref syncBtnDown);
		}
		else
		{
			btnDown = System.Convert.ToBoolean(stream.ReceiveNext());
		}
	}
}
