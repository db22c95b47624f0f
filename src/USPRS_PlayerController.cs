/*
 * Works like the swipe-orbit controller's shooting-mode toggle, except that the camera leads: each
 * frame in shooting mode, TouchSwipes copies the camera's yaw to the body and its pitch to
 * dummyUperRotation. Input, held fire, the missile cooldown and camera easing all run in Update.
 * Each missile and each throttled shot sound also shakes the camera. LateUpdate overrides the
 * upper-body bone angles after animation, and a hint image shows for four seconds after entering
 * the mode.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;
using UnityEngine.UI;

public class USPRS_PlayerController : MonoBehaviour 
{
	private Animator anime;
	[HideInInspector]public Transform normalCam;
	[HideInInspector]public Transform shoulderCam;
	public Transform mainCam,bulletSpawnPoint;
	[HideInInspector]private ThirdPersonCharacter tpc;
	[HideInInspector]public ThirdPersonUserControl tpu;


	public GameObject gunMesh, missile;
	public ParticleSystem muzzle,bullets;
	private ParticleSystem.EmissionModule bulletFireRate;
	
	private float nextFireTime;
	private float nextFireTimeSound;
	private bool shootingMode;
	private bool groundShooting;

	private float tempX, tempY, orbitX, orbitY;
	public float maxOrbitY = 30f, minOrbitY = -10f, lerpSmoothing = 0.4f,touchSmoothing = 200.0f,camShakeBackSpeed = 10,fireRate = 5.0f,missileRate = 2.0f, fireRateSound = 0.2f;
	 
	public Vector3 uperBodyRotation,uperArmRotation;
	public Transform playerUperBody,playerUperArm,dummyUperRotation;
    public GameObject handSwipeImg,crossHair,fireButton, touchPannal,missileButton, shootingModeBtn;
	private bool shootingFlipFlop = true;
	
	
	private AudioSource myAudio;
	public AudioClip leftFootStep,rightFootStep;
	 
	void Start () 
	{
		anime = GetComponent<Animator>();
		myAudio = GetComponent<AudioSource>();
		// Index 1 must be the shoulder mount, since the camera eases toward its world position in
		// shooting mode.
		normalCam = dummyUperRotation.GetChild(0);
		shoulderCam = dummyUperRotation.GetChild(1);
		tpc = GetComponent<ThirdPersonCharacter>();
		tpu = GetComponent<ThirdPersonUserControl>();

		CheckShootingStatus();

	
	}

	void Update () {



		if(CrossPlatformInputManager.GetButton("FireBullets"))
		{
			// groundShooting makes this edge-triggered, so the particles are not restarted every
			// frame while the button is held.
			if(!groundShooting)
			{
				groundShooting = true;
				anime.SetBool("Shoot",true);
				bullets.Play();
				muzzle.Play();
			}
		}
		else
		{
			
			if(groundShooting)
			{
				groundShooting = false;
				anime.SetBool("Shoot",false);
				bullets.Stop();
				muzzle.Stop();
			}
		}

		
		
		
		// GetButtonDown is read in the same frame, so no pending flag is needed. A missileRate of
		// 2 and a shot at t = 10 set nextFireTime to 12, so the next shot needs t above 14.
		if(CrossPlatformInputManager.GetButtonDown("FireMissile") && Time.time > nextFireTime + missileRate)
		{
			nextFireTime = Time.time;
			mainCam.GetComponent<USPRS_ShakeObject>().ShakeCamera(0.05f,0.2f);
			Instantiate(missile,bulletSpawnPoint.position,bulletSpawnPoint.rotation);
			nextFireTime += missileRate;
		}


		if(CrossPlatformInputManager.GetButton("FireBullets") && Time.time > nextFireTimeSound + fireRateSound)
		{
			nextFireTimeSound = Time.time;
			mainCam.GetComponent<USPRS_ShakeObject>().ShakeCamera(0.025f,0.1f);
			bullets.GetComponent<AudioSource>().Play();
			nextFireTimeSound += fireRateSound;
		}

		if(shootingMode)
		{
			 
			// The camera is not parented here, so it is pulled toward shoulderCam in world space.
			// With camShakeBackSpeed 10 at 60 fps, each frame closes about 0.17 of the remaining
			// gap, which settles shakes back onto the mount.
			mainCam.position = new Vector3(Mathf.Lerp(mainCam.position.x,shoulderCam.position.x,Time.deltaTime * camShakeBackSpeed)
			                               ,Mathf.Lerp(mainCam.position.y,shoulderCam.position.y,Time.deltaTime * camShakeBackSpeed)
			                               ,Mathf.Lerp(mainCam.position.z,shoulderCam.position.z,Time.deltaTime * camShakeBackSpeed));

				TouchSwipes();
		}
	}


	void LateUpdate()
	{
		if(shootingMode) 
		{			     
			// The result equals the dummy's pitch (for 20: -10 + 30 * 40 / 40 = 20). Running in
			// LateUpdate lets it override this frame's animation pose.
			uperBodyRotation = new Vector3(uperBodyRotation.x,uperBodyRotation.y,-10 +((dummyUperRotation.eulerAngles.x - -10)*40)/40);
			playerUperBody.localEulerAngles = uperBodyRotation; 
			playerUperArm.localEulerAngles = uperArmRotation;
		}     
	}


	public void ActivateShootingMode()
	{
		
		
		// Each call flips the mode. DeActiveShootingMode does not reset shootingFlipFlop, so a
		// call after it leaves the mode.
		if(shootingFlipFlop)
		{
			shootingFlipFlop = false;
			
			shootingMode = true;

			handSwipeImg.SetActive(true);
			   // Leaving the mode cancels this timer, so the old timer cannot hide the hint early
			   // after a quick re-entry.
			   Invoke("HandSwipe",4f);
	


			anime.SetLayerWeight(1,1);	
			anime.SetBool("Aim",true);
			
			orbitX = transform.eulerAngles.y;
			orbitY = 0;
			tpu.takeHorizontalInput = false;
			mainCam.GetComponent<SmoothFollow>().enabled = false;
			mainCam.GetComponent<USPRS_SmoothMouseLook>().enabled = true;
			// The camera snaps onto the mount at once, and later frames only ease it toward the
			// mount.
			mainCam.position = shoulderCam.position;
			mainCam.rotation = shoulderCam.rotation;
			muzzle.Stop();	
			gunMesh.SetActive(true);
			crossHair.SetActive(true);
			fireButton.SetActive(true);
		   
			missileButton.SetActive(true);
				
		}
		else
		{
			
			shootingFlipFlop = true;
			
			shootingMode = false;
			CancelInvoke("HandSwipe");
			handSwipeImg.SetActive(false);

			anime.SetLayerWeight(1,0);
			anime.SetBool("Aim",false);
			tpu.takeHorizontalInput = true;
			mainCam.GetComponent<SmoothFollow>().enabled = true;
			mainCam.GetComponent<USPRS_SmoothMouseLook>().enabled = false;
			fireButton.GetComponent<ButtonHandler>().SetUpState();
			missileButton.GetComponent<ButtonHandler>().SetUpState();

			gunMesh.SetActive(false);
			crossHair.SetActive(false);
			fireButton.SetActive(false);
			missileButton.SetActive(false);
			dummyUperRotation.localEulerAngles = Vector3.zero;
			bullets.transform.localEulerAngles = Vector3.zero;

		}
	
	}
	
	 
	public void DeActiveShootingMode()
	{
		shootingMode = false;
		anime.SetLayerWeight(1,0);
		anime.SetBool("Aim",false);
		
	}
	
	void HandSwipe()
	{
		handSwipeImg.SetActive(false);
	}

	/// <summary>
	/// The aim follows wherever the camera was turned: yaw goes to the whole body and pitch only to
	/// dummyUperRotation.
	/// </summary>
	void TouchSwipes()
	{


		transform.rotation = Quaternion.Euler(0,mainCam.eulerAngles.y,0);
		dummyUperRotation.eulerAngles = new Vector3(mainCam.eulerAngles.x,dummyUperRotation.eulerAngles.y,dummyUperRotation.eulerAngles.z);
	}
	

	void CheckShootingStatus()
	{
			// Level 6 stores the unlock permanently, and a missing key reads as 0, which hides the
			// button.
			if(USPRS_GameManager.instance.levelno ==6)
			{
				PlayerPrefs.SetInt("ShootingStatus",1);
			}
			
			if(PlayerPrefs.GetInt("ShootingStatus") == 0)
			{
				shootingModeBtn.SetActive(false);
			}
			else
			{
				shootingModeBtn.SetActive(true);
			}
	}
	

	public void RightFoot()
	{
		myAudio.PlayOneShot(rightFootStep);
	}
	
	public void LeftFoot()
	{
		myAudio.PlayOneShot(leftFootStep);
	}
}
