/*
 * Runs the player's shooting mode. A toggle moves the camera onto a shoulder mount, shows the gun
 * and fire controls, and hands body yaw and aim pitch to swipe input. Update only records missile
 * presses, and FixedUpdate handles held fire, the missile cooldown and swipes. LateUpdate then
 * overrides the upper-body bone angles after animation. Start must run first, because it caches
 * the components and camera mounts that the toggle uses.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;
using UnityEngine.UI;

public class PRT2_PlayerController : MonoBehaviour 
{
	private Animator anime;
	[HideInInspector]public Transform normalCam;
	[HideInInspector]public Transform shoulderCam;
	public Transform mainCam,bulletSpawnPoint;
	[HideInInspector]private ThirdPersonCharacter tpc;
	[HideInInspector]public ThirdPersonUserControl tpu;

	public GameObject gunMesh,missile;
	public ParticleSystem muzzle,bullets;
	private ParticleSystem.EmissionModule bulletFireRate;
	
	private float nextFireTime;
	private float nextFireTimeSound;
	private bool shootingMode;
	private bool groundShooting;
	private bool missilePressed;

	private float tempX, tempY, orbitX, orbitY;
	public float maxOrbitY = 80f, minOrbitY = -20f, lerpSmoothing = 0.2f,touchSmoothing = 0.02f,fireRate = 5.0f,missileRate = 2.0f,camShakeBackSpeed,fireRateSound = 0.2f;
	
	public Vector3 uperBodyRotation,uperArmRotation;
	public Transform playerUperBody,playerUperArm,dummyUperRotation;
        
	public GameObject crossHair,fireButton,touchPannal,missileButton, shootingModeBtn;
	private bool shootingFlipFlop = true;
	private AudioSource myAudio;
	public AudioClip leftFootStep,rightFootStep;
	
	void Start () 
	{
		anime = GetComponent<Animator>();
		myAudio = GetComponent<AudioSource>();
		// Child order matters, because index 1 is the shoulder mount that the camera is parented
		// to in shooting mode.
		normalCam = dummyUperRotation.GetChild(0);
		shoulderCam = dummyUperRotation.GetChild(1);
		tpc = GetComponent<ThirdPersonCharacter>();
		tpu = GetComponent<ThirdPersonUserControl>();

		CheckShootingStatus();
	
	}
	void FixedUpdate () {

		if(CrossPlatformInputManager.GetButton("FireBullets"))
		{
			// groundShooting makes Play and Stop run once per press and once per release, not on
			// every physics step.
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


		// With missileRate 2 and a shot at t = 10, nextFireTime becomes 12, so the next shot needs
		// Time.time above 14.
		if(missilePressed && Time.time > nextFireTime + missileRate)
		{
			nextFireTime = Time.time;
			Instantiate(missile,bulletSpawnPoint.position,bulletSpawnPoint.rotation);
			nextFireTime += missileRate;
		}
		// The flag is cleared on every step, so a press during the cooldown is dropped rather than
		// queued.
		missilePressed = false;

		if(CrossPlatformInputManager.GetButton("FireBullets") && Time.time > nextFireTimeSound + fireRateSound)
		{
			nextFireTimeSound = Time.time;
		
			bullets.GetComponent<AudioSource>().Play();
			nextFireTimeSound += fireRateSound;
		}


			if(shootingMode)
		{
			// The camera is parented to shoulderCam in this mode, so easing its local position
			// toward zero returns it to the mount. camShakeBackSpeed has no default, and at 0
			// nothing moves.
			mainCam.localPosition = new Vector3(Mathf.Lerp(mainCam.localPosition.x,0,Time.deltaTime * camShakeBackSpeed),Mathf.Lerp(mainCam.localPosition.y,0,Time.deltaTime * camShakeBackSpeed)
			                                    ,Mathf.Lerp(mainCam.localPosition.z,0,Time.deltaTime * camShakeBackSpeed));
				}
		if(shootingMode)
		TouchSwipes();
	}
		

	// A press shows in one frame only, which may run no physics step; it waits here for the next.
	void Update()
	{
		if(CrossPlatformInputManager.GetButtonDown("FireMissile"))
			missilePressed = true;
	}

	void LateUpdate()
	{
		if(shootingMode) 
		{			     
			// The result equals the dummy's pitch: for 20, -10 + (30 * 40) / 40 = 20. eulerAngles
			// reads a pitch of -10 as 350.
			uperBodyRotation = new Vector3(uperBodyRotation.x,uperBodyRotation.y,-10 +((dummyUperRotation.eulerAngles.x - -10)*40)/40);
			playerUperBody.localEulerAngles = uperBodyRotation; 
			playerUperArm.localEulerAngles = uperArmRotation;
		}     
	}


	public void ActivateShootingMode()
	{
		
		
		// Each call flips the mode. DeActiveShootingMode leaves shootingFlipFlop false, so the
		// next call after it takes the leaving branch.
		if(shootingFlipFlop)
		{
			shootingFlipFlop = false;
			
			shootingMode = true;
			anime.SetLayerWeight(1,1);	
			anime.SetBool("Aim",true);

			orbitX = transform.eulerAngles.y;
			orbitY = 0;
			tpu.takeHorizontalInput = false;
			touchPannal.GetComponent<Image>().enabled = true;
			mainCam.GetComponent<SmoothFollow>().enabled = false;
			mainCam.parent = shoulderCam;
			mainCam.localPosition = Vector3.zero;
			mainCam.localRotation = Quaternion.identity;
			muzzle.Stop();	
			gunMesh.SetActive(true);
			crossHair.SetActive(true);
				// Level 6 shows only the fire button, level 7 only the missile button, and every
				// other level shows both.
				if(PRT2_GameManager.instance.levelno == 6) //Ship levelNo
				{
				fireButton.SetActive(true);
				}
				else if(PRT2_GameManager.instance.levelno == 7)
				{
				missileButton.SetActive(true);
				}
				else
				{
				fireButton.SetActive(true);
				
				missileButton.SetActive(true);
				}
		}
		else
		{
			
			shootingFlipFlop = true;
			
			shootingMode = false;
			anime.SetLayerWeight(1,0);
			anime.SetBool("Aim",false);
			mainCam.parent = null;
			mainCam.GetComponent<SmoothFollow>().enabled = true;
			tpu.takeHorizontalInput = true;
						
			fireButton.GetComponent<ButtonHandler>().SetUpState();
			missileButton.GetComponent<ButtonHandler>().SetUpState();
			
			gunMesh.SetActive(false);
			crossHair.SetActive(false);
			fireButton.SetActive(false);
			missileButton.SetActive(false);
			touchPannal.GetComponent<Image>().enabled = false;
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

	/// <summary>
	/// Each step moves the orbit by swipe times touchSmoothing times lerpSmoothing times deltaTime.
	/// At the defaults, a full swipe on a 0.02 s step gives 1 * 0.02 * 0.2 * 0.02 = 0.00008
	/// degrees. Pitch is inverted and clamped to minOrbitY..maxOrbitY.
	/// </summary>
	void TouchSwipes()
	{
		float hor = CrossPlatformInputManager.GetAxis("HorizontalSwipe");
		float ver = CrossPlatformInputManager.GetAxis("VerticalSwipe");
		
		tempX = orbitX;
		tempX += ( hor * touchSmoothing );
		orbitX = Mathf.Lerp(orbitX, tempX, lerpSmoothing * Time.deltaTime); 

		tempY = orbitY;
		tempY += ( ver * -1 * touchSmoothing );
		orbitY = Mathf.Lerp(orbitY, tempY, lerpSmoothing * Time.deltaTime);
		orbitY = Mathf.Clamp(orbitY, minOrbitY, maxOrbitY);
		
		transform.rotation = Quaternion.Euler(0,orbitX,0);
		dummyUperRotation.eulerAngles = new Vector3(orbitY,dummyUperRotation.eulerAngles.y,dummyUperRotation.eulerAngles.z);
	}
	
	void CheckShootingStatus()
	{
			// Level 6 stores the unlock permanently. PlayerPrefs.GetInt returns 0 for a missing
			// key, so the button starts hidden.
			if(PRT2_GameManager.instance.levelno ==6) //ship Levelno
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
	

	/// <summary>
	/// PlayOneShot lets consecutive steps overlap rather than cut each other off.
	/// </summary>
	public void RightFoot()
	{
		myAudio.PlayOneShot(rightFootStep);
	}

	public void LeftFoot()
	{
		myAudio.PlayOneShot(leftFootStep);
	}
	

}
