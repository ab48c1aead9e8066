/*
 * Checks play inside a running match and the small components attached to players and props. The
 * network tests start from Scene.Started() and act on one instance through SetAxis, Hold, Press or
 * Run. They then step the shared frames and read the result on the other instance, so they cover
 * both local behaviour and what is sent across. The last two tests build a bare game through Host
 * and check cameras and physics helpers on their own.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// In the match: movement and the players' bodies and cameras.
public class PlayTests
{
	[Fact]
	public void OwnersMovementCrouchAndAnimationReachTheOtherInstance()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		// Places the dad and holds forward and crouch on the dad's instance, while the baby's
		// instance holds run. After 20 frames, the baby's copy of the dad is within 0.05 of the
		// set point and crouched at height 1.4.
		dad.Run(() => dad.Find("Dad").transform.position = new Vector3(2, 1, 3));
		dad.SetAxis("Vertical", 1);
		dad.Hold("leftcontrol", true);
		baby.Hold("leftshift", true);
		m.Frames(20);
		Assert.True(Vector3.Distance(baby.Find("Dad").transform.position, new Vector3(2, 1, 3)) < 0.05f);
		Assert.Equal(1.4f, baby.Find("Dad").GetComponent<CharacterController>().height);
		Assert.True(baby.FindAny("DadModel").GetComponent<Animator>().GetBool("isMoving"));
		// The baby holds run without moving, so the dad's instance sees isRunning set and isMoving
		// clear.
		Assert.True(dad.FindAny("BabyModel").GetComponent<Animator>().GetBool("isRunning"));
		Assert.False(dad.FindAny("BabyModel").GetComponent<Animator>().GetBool("isMoving"));

		// Releasing crouch restores height 2.8 on the other instance and a camera local height of
		// 0.8.
		dad.Hold("leftcontrol", false);
		m.Frames(5);
		Assert.Equal(2.8f, baby.Find("Dad").GetComponent<CharacterController>().height);
		Assert.Equal(0.8f, dad.Find("DadCam").transform.localPosition.y);

		dad.Run(() => dad.Find("Dad").transform.position = new Vector3(30, 1, 30)); // no ceiling above
		// A two-frame crouch followed by release must return both instances to full height.
		dad.Hold("leftcontrol", true);
		m.Frames(2);
		dad.Hold("leftcontrol", false);
		m.Frames(5);
		Assert.All(m.games, g => Assert.Equal(2.8f, g.Find("Dad").GetComponent<CharacterController>().height));
	}

	[Fact]
	public void EscapeOpensTheInGameMenuAndTabShowsTheTabMenu()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame;
		FirstPersonController fps = dad.Find("Dad").GetComponent<FirstPersonController>();
		// Each escape press flips the pause menu. The first opens it, disables the controller and
		// shows the cursor; the second closes it, re-enables the controller and locks the cursor.
		m.Press(dad, "escape");
		Assert.True(dad.FindAny("Paused").activeSelf);
		Assert.False(fps.enabled);
		Assert.True(dad.Run(() => Cursor.visible));
		m.Press(dad, "escape");
		Assert.False(dad.FindAny("Paused").activeSelf);
		Assert.True(fps.enabled);
		Assert.Equal(CursorLockMode.Locked, dad.Run(() => Cursor.lockState));

		GameObject tab = dad.Find("DadCam").GetComponent<InGameMenuHelper>().tabMenu;
		// The tab menu is visible while tab is held and hidden once it is released. It sits under
		// the Canvas, and the baby's instance does not show its own.
		dad.Hold("tab", true);
		m.Frames(1);
		Assert.True(tab.activeSelf);
		Assert.Equal("Canvas", tab.transform.parent.name);
		dad.Hold("tab", false);
		m.Frames(1);
		Assert.False(tab.activeSelf);
		Assert.False(m.BabyGame.Find("BabyCam").GetComponent<InGameMenuHelper>().tabMenu.activeSelf);
	}

	[Fact]
	public void ItemsFollowTheMasterAndPassToTheDad()
	{
		Match m = Scene.Started();
		Game dad = m.DadGame, baby = m.BabyGame;
		// Prop names match across instances, so the name found on the dad's instance locates the
		// same fork on the baby's.
		string fork = dad.Run(() => GameObject.FindGameObjectsWithTag("Grab").First(o => o.name.StartsWith("Fork")).name);
		// Velocity set on the dad's copy shows up on the baby's copy: after 50 frames it has moved
		// about one unit along x.
		dad.Run(() => dad.Find(fork).GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0));
		Vector3 start = baby.Find(fork).transform.position;
		m.Frames(50);
		Assert.InRange(baby.Find(fork).transform.position.x - start.x, 0.8f, 1.2f);

		PhotonView view = baby.Find(fork).GetComponent<PhotonView>();
		// After OnPhotonPlayerConnected on the baby's copy, the fork's view is owned by the dad's
		// player within 210 frames.
		baby.Run(() => baby.Find(fork).SendMessage("OnPhotonPlayerConnected"));
		m.Frames(210);
		Assert.Equal(dad.Run(() => PhotonNetwork.player.ID), view.ownerId);
	}

	[Fact]
	public void HeadAndDeathCamerasFollowTheirTargets()
	{
		Game g = Host.NewGame();
		Transform target = new GameObject("Target").transform;
		target.rotation = Quaternion.Euler(0, 90, 0);
		ParRotation head = Host.Add<ParRotation>("Head");
		head.target = target;
		// The head copies the target's yaw of 90 and adds xRot as pitch. The death cam, starting
		// at height 3, moves lower and turns to face the target.
		head.xRot = 10;
		DeathCam dc = Host.Add<DeathCam>("DeathCam");
		dc.target = target;
		dc.transform.position = new Vector3(0, 3, -5);
		g.Frames(10);
		Assert.InRange(head.transform.eulerAngles.y, 89.9f, 90.1f);
		Assert.InRange(head.transform.eulerAngles.x, 9.9f, 10.1f);
		Assert.True(dc.transform.position.y < 3);
		Assert.True(Vector3.Dot(dc.transform.forward, (target.position - dc.transform.position).normalized) > 0.99f);

		// After Death the head stops following, so it keeps yaw 90 when the target turns back.
		head.SendMessage("Death");
		target.rotation = Quaternion.identity;
		g.Frame();
		Assert.InRange(head.transform.eulerAngles.y, 89.9f, 90.1f);
	}

	[Fact]
	public void BodyHelpersHoldPushAndSound()
	{
		Game g = Host.NewGame();
		GameObject cam = new GameObject("Cam");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		FogLayer fog = cam.AddComponent<FogLayer>();
		RenderSettings.fog = false;
		// With a wall at z 10, the DOFHelper object ends past z 9.
		Host.Add<BoxCollider>("Wall").transform.position = new Vector3(0, 0, 10);
		DOFHelper dof = Host.Add<DOFHelper>("Focus");

		Transform holder = new GameObject("Holder").transform;
		holder.position = new Vector3(5, 0, 0);
		RbPusher pusher = Host.Add<RbPusher>("Pushed");
		// The pusher starts under a holder at x 5 but is placed at world zero. It ends detached
		// from the holder and beyond x 2.
		pusher.transform.SetParent(holder, false);
		pusher.transform.position = Vector3.zero;
		pusher.With<Rigidbody>().drag = 5;
		LockLocalPos locked = Host.Add<LockLocalPos>("Locked");
		locked.With<Rigidbody>();
		locked.maxTorque = 3;
		LocalConstraints lc = Host.Add<LocalConstraints>("Constrained");
		NeverSleep sleep = Host.Add<NeverSleep>("Awake");
		sleep.With<Rigidbody>();
		Rigidbody box = Host.Add<Rigidbody>("Box");
		box.gameObject.AddComponent<BoxCollider>();
		box.mass = 2;
		RigidPush push = Host.Add<RigidPush>("Player");
		push.With<CharacterController>();
		ImpactSound impact = Host.Add<ImpactSound>("Plate");
		impact.With<AudioSource>();
		g.Frame();

		// After one frame, FogLayer has recorded fog as off and left it off. LockLocalPos has set
		// the maximum angular velocity to maxTorque, and NeverSleep has set the sleep threshold to
		// 0.
		Assert.True(fog.revertFogState == false && RenderSettings.fog == false);
		Assert.Equal(3, locked.GetComponent<Rigidbody>().maxAngularVelocity);
		Assert.Equal(0, sleep.GetComponent<Rigidbody>().sleepThreshold);
		locked.transform.position = new Vector3(1, 1, 1);
		lc.transform.localPosition = new Vector3(1, 1, 1);
		// The box of mass 2 ends with exactly the hit's move direction as its velocity. Of the two
		// impacts, with relative speeds 2 and 0.1, one sound plays.
		push.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = box.GetComponent<Collider>(), moveDirection = new Vector3(1, 0, 0) });
		impact.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 2, 0) });
		impact.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0.1f, 0) });
		g.Frames(100);

		Assert.True(dof.transform.position.z > 9);
		Assert.Null(pusher.transform.parent);
		Assert.True(pusher.transform.position.x > 2);
		// Moving the locked object is undone back to zero, and the constrained object's local
		// position ends with z at -2.901361.
		Assert.Equal(Vector3.zero, locked.transform.position);
		Assert.Equal(-2.901361f, lc.transform.localPosition.z);
		Assert.Equal(new Vector3(1, 0, 0), box.velocity);
		Assert.Equal(1, impact.GetComponent<AudioSource>().plays);
	}
}
