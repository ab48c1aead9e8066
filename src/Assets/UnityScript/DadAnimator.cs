/*
 * Sets the Animator's isMoving and isRunning bools from synced input fields. The owner fills the
 * fields from its own input on each network write. Remote clients overwrite them from the stream.
 * useButton is synced but no animator parameter uses it here.
 */
using UnityEngine;

[System.Serializable]
public class DadAnimator : UnityEngine.MonoBehaviour
{
	private Animator anim;
	public bool isOwner = false;
	
	public float horAxis;
	public float verAxis;
	public bool useButton;
	public bool runButton;
	
	public void  Start ()
	{
		anim = GetComponent<Animator>();
	}
	
	public void  Update ()
	{
		// Any non-zero axis value counts as movement.
		if (Mathf.Abs(verAxis) > 0 || Mathf.Abs(horAxis) > 0)
		{
			anim.SetBool("isMoving", true);
		}
		else
		{
			anim.SetBool("isMoving", false);
		}
		
		if (runButton)
		{
			anim.SetBool("isRunning", true);
		}
		else
		{
			anim.SetBool("isRunning", false);
		}
	}
	
	public void  ToggleOwner ()
	{
		isOwner = !isOwner;
	}
	
	/// <summary>
	/// Polled only during serialization, so locally the animator follows the network tick.
	/// </summary>
	public void  GetControls ()
	{
		horAxis = Input.GetAxis("Horizontal");
		verAxis = Input.GetAxis("Vertical");
		
		if (Input.GetKey("e") || Input.GetMouseButton(1)){	useButton = true;	}
		else{	useButton = false;	}
		
		runButton = Input.GetKey(KeyCode.LeftShift);
	}
	
	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		float syncHorAxis = 0;
		float syncVerAxis = 0;
		bool syncUseButton = false;
		bool syncRunButton = false;
		
		GetControls();
	
		if (stream.isWriting)
		{
			syncHorAxis = horAxis;
			syncVerAxis = verAxis;
			syncUseButton = useButton;
			syncRunButton = runButton;
			
			// Order must match the four ReceiveNext reads below.
			stream.SendNext(syncHorAxis);
			stream.SendNext(syncVerAxis);
			stream.SendNext(syncUseButton);
			stream.SendNext(syncRunButton);
		}
		else
		{
			horAxis = System.Convert.ToSingle(stream.ReceiveNext());
			verAxis = System.Convert.ToSingle(stream.ReceiveNext());
			useButton = System.Convert.ToBoolean(stream.ReceiveNext());
			runButton = System.Convert.ToBoolean(stream.ReceiveNext());
		}
	}
}
