/*
 * Runs the player hero in a brawler level. Each frame it checks the shared kill counter against
 * per-level thresholds, first arming the EnemySpawner1 on the main camera and then starting
 * LevelComplete. It also refreshes the kill and cash texts, drains herohealth.lifecount while an
 * enemy in range is in its "attack" state, and switches the hero to a dead state. The attack
 * methods play an animator state, turn the hero toward enemies in range and enable the striking
 * limb's collider, while collision callbacks apply hits, pickups and landing. Static flags and
 * counters are shared with other scripts and are reset in Start, and timed cleanup runs in
 * coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class HeroController : MonoBehaviour
{
	public GameObject player;
	private Animator animator;
	/// <summary>
	/// Refilled every Update from the "Enemy" tag, so the attack methods use the array from the
	/// last frame; it is null until the first Update runs.
	/// </summary>
	private GameObject[] enemies;
	/// <summary>
	/// Same as enemies but for the "BEnemy" tag.
	/// </summary>
	private GameObject[] benemies;
	/// <summary>
	/// Each of the four limb objects carries a CapsuleCollider and an AudioSource. Each attack
	/// method enables one of these colliders, or all four in Fly, and plays punchsound from a limb.
	/// </summary>
	public GameObject rightpunch;
	public GameObject leftpunch;
	public GameObject rightkick;
	public GameObject leftkick;
	/// <summary>
	/// Rewritten every frame in Update from KilledEnemyCount; CashEarned is rewritten from
	/// TotalCash the same way.
	/// </summary>
	public Text KilledEnemies;
	public Text CashEarned; 
	public Text BombMessage;
	/// <summary>
	/// Static, so other scripts share it. It is reset to 0 in Start and compared with the per-level
	/// thresholds in Update, but nothing in this class increments it.
	/// </summary>
	public static int KilledEnemyCount;
	/// <summary>
	/// Grows by 100 for each "Cash" object touched in OnControllerColliderHit, so three pickups
	/// give 300.
	/// </summary>
	public static int TotalCash; 
	public AudioClip punchsound;
	public AudioClip hitsound;
	public AudioClip cashcollection;
	/// <summary>
	/// Children 0 to 7 are toggled by index: Fly_Girl hides all of them except child 6, and landing
	/// on "ground" reverses that, so the order of these children in the hierarchy matters.
	/// </summary>
	public GameObject btns;
	public GameObject pasuebtn;
	public GameObject joysticks;
	/// <summary>
	/// Shown while flying and hidden again on landing.
	/// </summary>
	public GameObject cashbar;
	public GameObject helijoy1;
	public GameObject helijoy2;
	public GameObject helibtn;
	public GameObject bloodparticles;
	public GameObject particlepositionpunch1;
	public GameObject particlepositionpunch2;
	public GameObject particlepositionkick1;
	public GameObject particlepositionkick2;
	public GameObject currentparticles;
	public GameObject currentparticles2;

	public GameObject raycube;
	public GameObject gunpick;
	public GameObject gunleft;
	public GameObject gundestination;
	public GameObject gunposition;

	public GameObject cashdestination;
	public static bool gunwalk;
	public static bool helionground;
	public GameObject deadgunman;
	public GameObject destinationpoint;
	public GameObject destinationpoint2;
	public GameObject destinationpoint3;
	public GameObject newhummer;
	public GameObject newperson;
	Ray ray;
	public string carname;
	Vector3 frontoffSets;
	RaycastHit hit;

	public List<GameObject> cars = new List<GameObject> ();

	public GameObject redcar;
	public GameObject greencar;
	public GameObject redracercar;
	public GameObject yellowcar;
	public GameObject hummercar;
	public GameObject whitecar;
	public GameObject ambulance;
	public GameObject policecar1;

	public GameObject redcardummy;
	public GameObject greencardummy;
	public GameObject redracercardummy;
	public GameObject yellowcardummy;
	public GameObject hummercardummy;
	public GameObject whitecardummy;
	public GameObject ambulancedummy;
	public GameObject policecar1dummy;

	public GameObject vehicle;
	public GameObject carcamera;
	public GameObject carcontrols;
	public GameObject secondplayerdummy;
	public GameObject dummycarnew;

	public GameObject dummyredcar;
	public GameObject dummyredcarlvlcomplete;
	public static int carcount;
	public static int vehicletaken;
	public int gunmanlife;
	public static bool ispointing; 
	public static bool iseyeslaser;
	public static bool isHoldWalk;
	/// <summary>
	/// Set by touching a "chair"; only Start clears it.
	/// </summary>
	public static bool isBomb;
	/// <summary>
	/// Once textoffbomb has run, later chair contacts no longer show the bomb message. Contacts
	/// made before that each start another textoffbomb.
	/// </summary>
	public static bool isBombmessage;
	public GameObject newhelicopterdummy;
	/// <summary>
	/// Latch read by LevelComplete so that the success dialog is shown only once.
	/// </summary>
	public static bool islevelcomplete;
	public GameObject[] gunenemy;
	public GameObject EyeLasers;
	public GameObject plane;
	/// <summary>
	/// Cycles 0, 1, 2 and back to 0 in CamChange.
	/// </summary>
	public static int camchangecount;
	/// <summary>
	/// True from Fly_Girl until the CharacterController touches "ground".
	/// </summary>
	public static bool isFlying;
	public static bool isGirlHold;
	/// <summary>
	/// One-shot latch so the spawner is set up only once per level, even though its threshold check
	/// keeps passing every later frame.
	/// </summary>
	public static bool issmallenemieskilled;
	public GameObject particlesPos;
	public GameObject chunks2;
	public GameObject particlesPos1;
	private GameObject clone2;
	private GameObject clone21;
	/// <summary>
	/// particles and particles2 are each true while their coroutine's chunk effect is active.
	/// Either one being true stops both coroutines from spawning.
	/// </summary>
	public static bool particles;
	public static bool particles2;
	/// <summary>
	/// Set true by every attack method; only Start resets it here.
	/// </summary>
	public static bool aniControl = false;

	// Use this for initialization
	void Start ()
	{
		// Statics outlive scene reloads, so every shared flag and counter is reset here. Without
		// this, a replayed level would start with the old kill count and a set islevelcomplete
		// latch, and LevelComplete would end before showing the dialog.
		issmallenemieskilled = false;
		isBombmessage = false;
		isHoldWalk = false;
		camchangecount = 0;
		iseyeslaser = false;
		ispointing = true;
		helionground = false;
		gunwalk = false;
		KilledEnemyCount = 0;
		TotalCash = 0;
		carcount = 0;
		vehicletaken = 0;
		aniControl = false;
		animator = GetComponent<Animator> ();
		islevelcomplete = false;
		isBomb = false;
		isFlying = false;
		isGirlHold = false;
		particles = false;
		particles2 = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each level block has two thresholds. The first gives the main camera's EnemySpawner1 the
		// level's benemycount and enables it, once. The second idles the hero and starts
		// LevelComplete. Level 1: kill 8 arms the spawner and kill 10 completes.
		if (LevelManager.Instance.currentLevel.levelNumber == 1) {
			if (KilledEnemyCount >= 8 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				// eneCount is assigned before the component is enabled.
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			// This stays true on every later frame; LevelComplete runs only once, through the
			// islevelcomplete latch.
			if (KilledEnemyCount >= 10) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				
		// Level 2 uses 13 and 15. Because both checks use >=, a count that jumps past both in one
		// frame fires both in that frame.
		if (LevelManager.Instance.currentLevel.levelNumber == 2) {
			if (KilledEnemyCount >= 13 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount = LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 15) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				
		if (LevelManager.Instance.currentLevel.levelNumber == 3) {
			if (KilledEnemyCount >= 18 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 20) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				
		// Levels 4, 5 and 6 share the thresholds 23 and 25.
		if (LevelManager.Instance.currentLevel.levelNumber == 4) {
			if (KilledEnemyCount >= 23 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 25) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				
		if (LevelManager.Instance.currentLevel.levelNumber == 5) {
			if (KilledEnemyCount >= 23 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 25) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				
		if (LevelManager.Instance.currentLevel.levelNumber == 6) {
			if (KilledEnemyCount >= 23 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 25) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				
		// Levels 7, 8 and 9 share 26 and 30.
		if (LevelManager.Instance.currentLevel.levelNumber == 7) {
			if (KilledEnemyCount >= 26 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 30) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				
		if (LevelManager.Instance.currentLevel.levelNumber == 8) {
			if (KilledEnemyCount >= 26 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 30) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				
		if (LevelManager.Instance.currentLevel.levelNumber == 9) {
			if (KilledEnemyCount >= 26 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 30) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
		// Levels 10 to 12 share 33 and 35.
		if (LevelManager.Instance.currentLevel.levelNumber == 10||LevelManager.Instance.currentLevel.levelNumber == 11||LevelManager.Instance.currentLevel.levelNumber == 12) {
			if (KilledEnemyCount >= 33 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 35) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				
		// Levels 13 to 15 arm the spawner at 35 and complete at 40. A level number outside 1 to 15
		// matches no block, so this method neither arms the spawner nor completes the level.
		if (LevelManager.Instance.currentLevel.levelNumber == 13||LevelManager.Instance.currentLevel.levelNumber == 14||LevelManager.Instance.currentLevel.levelNumber == 15) {
			if (KilledEnemyCount >= 35 && !issmallenemieskilled) {
				issmallenemieskilled = true;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().eneCount  =	LevelManager.Instance.currentLevel.benemycount;
				GameObject.FindWithTag ("MainCamera").GetComponent<EnemySpawner1> ().enabled = true;
			}
			if (KilledEnemyCount >= 40) {
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isidle", true);
				StartCoroutine ("LevelComplete");
			}
		}
				

		// Runs every frame after the level checks, for any level.
		KilledEnemies.text = KilledEnemyCount.ToString ();
		CashEarned.text = TotalCash.ToString ();
		// Scene-wide tag searches every frame; the attack methods reuse these arrays.
		enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		benemies = GameObject.FindGameObjectsWithTag ("BEnemy");
		foreach (GameObject ae in enemies) {
			// An enemy counts as in contact when its distance is within its own NavMeshAgent
			// stoppingDistance, so each enemy can have a different reach.
			if (Vector3.Distance (ae.transform.position, transform.position) <= ae.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance)
			{

				// Contact alone does no harm; the enemy's layer-0 animator state must also be
				// named "attack".
				if (ae.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("attack") && (ae != null)) {
					print ("Print React");
					transform.GetComponent<Animator> ().SetBool ("isReact", true);
					transform.GetComponent<Animator> ().SetBool ("isidle", false);
					// Scaled by Time.deltaTime, so each attacking enemy drains 0.005 per second.
					// Two enemies in range drain 0.01 per second.
					GameObject.FindWithTag ("MainCamera").GetComponent<herohealth> ().lifecount -= 0.005f * Time.deltaTime;

					// Child index 1 of each enemy must hold an AudioSource. It is enabled here,
					// and nothing in this class disables it again.
					ae.transform.GetChild(1).GetComponent<AudioSource>().enabled = true;

					transform.GetComponent<Animator> ().SetBool ("isidle", false);
					// Clearing isRunning and isWalking keeps the enemy in place while it attacks.
					ae.GetComponent<Animator> ().SetBool ("isRunning", false);
					ae.GetComponent<Animator> ().SetBool ("isWalking", false);
				}

			}

			// Death needs three things together: lifecount run out (0 or less), herohealth.lifeEnd
			// set, and this enemy in its attack state. Distance is not checked here.
			if (GameObject.FindWithTag ("MainCamera").GetComponent<herohealth> ().lifecount <= 0f) {
				if (ae.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("attack") && herohealth.lifeEnd) {
					// Retagging, disabling the CapsuleCollider and CharacterController, and
					// switching off the LineRenderer on child 4 take the hero out of play. The
					// enemy is forced back to idle with its movement and attack bools cleared.
					transform.tag = "playerdead";
					transform.GetComponent<Animator> ().SetBool ("isDead", true);
					transform.GetComponent<Animator> ().SetBool ("isReact", false);
					transform.GetComponent<Animator> ().SetBool ("isidle", false);
					transform.GetComponent<CapsuleCollider> ().enabled = false;
					transform.GetComponent<CharacterController> ().enabled = false;
					transform.GetChild (4).gameObject.GetComponent<LineRenderer> ().enabled = false;
					ae.GetComponent<Animator> ().Play ("idle");
					ae.GetComponent<Animator> ().SetBool ("isAttack1", false);
					ae.GetComponent<Animator> ().SetBool ("isRunning", false);
					ae.GetComponent<Animator> ().SetBool ("isWalking", false);
				}

			}

		}
		// Mirrors the Enemy loop, except that contact clears only isRunning on these enemies, not
		// isWalking.
		foreach (GameObject ab in benemies) {
			if (Vector3.Distance (ab.transform.position, transform.position) <= ab.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance)
			{

				if (ab.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("attack") && (ab != null)) {
					print ("Print React");
					transform.GetComponent<Animator> ().SetBool ("isReact", true);
					transform.GetComponent<Animator> ().SetBool ("isidle", false);
					GameObject.FindWithTag ("MainCamera").GetComponent<herohealth> ().lifecount -= 0.005f * Time.deltaTime;

					ab.transform.GetChild(1).GetComponent<AudioSource>().enabled = true;

					transform.GetComponent<Animator> ().SetBool ("isidle", false);
					ab.GetComponent<Animator> ().SetBool ("isRunning", false);
				}

			}

			// The same three-part death check, applied to each "BEnemy".
			if (GameObject.FindWithTag ("MainCamera").GetComponent<herohealth> ().lifecount <= 0f) {
				if (ab.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("attack") && herohealth.lifeEnd) {
					transform.tag = "playerdead";
					transform.GetComponent<Animator> ().SetBool ("isDead", true);
					transform.GetComponent<Animator> ().SetBool ("isReact", false);
					transform.GetComponent<Animator> ().SetBool ("isidle", false);
					transform.GetComponent<CapsuleCollider> ().enabled = false;
					transform.GetComponent<CharacterController> ().enabled = false;
					transform.GetChild (4).gameObject.GetComponent<LineRenderer> ().enabled = false;
					ab.GetComponent<Animator> ().Play ("idle");
					ab.GetComponent<Animator> ().SetBool ("isAttack1", false);
					ab.GetComponent<Animator> ().SetBool ("isRunning", false);
					ab.GetComponent<Animator> ().SetBool ("isWalking", false);

				}

			}

		}
	}
	/// <summary>
	/// The attack methods share one pattern: set aniControl, play a named animator state directly,
	/// clear isReact, face enemies in range, then enable the striking limb's collider and disable
	/// the others. This one strikes with the right punch.
	/// </summary>
	private void punchBtn ()
	{
		aniControl = true;
		transform.GetComponent<Animator> ().Play ("punch");
		transform.GetComponent<Animator> ().SetBool ("isReact", false);
		foreach (GameObject ae in enemies) {
			if (Vector3.Distance (ae.transform.position, transform.position) <= ae.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ae != null) {
					// LookAt runs for each enemy in range in turn, so with several in range the
					// hero ends up facing the last one. BEnemies are handled after Enemies, so
					// they win. The aim point is lowered by 0.1 units in y.
					transform.LookAt (new Vector3 (ae.transform.position.x, ae.transform.position.y - 0.1f, ae.transform.position.z));
					print ("My name");
				}
			}
		}
		foreach (GameObject ab in benemies) {
			if (Vector3.Distance (ab.transform.position, transform.position) <= ab.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ab != null) {
					transform.LookAt (new Vector3 (ab.transform.position.x, ab.transform.position.y - 0.1f, ab.transform.position.z));
					print ("My name");
				}
			}
		}
		rightpunch.GetComponent<CapsuleCollider> ().enabled = true;
		leftpunch.GetComponent<CapsuleCollider> ().enabled = false;
		rightkick.GetComponent<CapsuleCollider> ().enabled = false;
		leftkick.GetComponent<CapsuleCollider> ().enabled = false;
		rightpunch.GetComponent<AudioSource> ().PlayOneShot (punchsound);


		// Chunk particles appear only when gameEnvirement is 1, after the 0.7 second delay inside
		// punchparticles.
		if (LevelManager.Instance.currentLevel.gameEnvirement == 1) {

			StartCoroutine ("punchparticles");

		}
	}
	/// <summary>
	/// Left punch using the "attack1" state; its particles come from particlesPos1 through
	/// punchparticles1.
	/// </summary>
	private void punchBtn2 ()
	{
		aniControl = true;
		transform.GetComponent<Animator> ().Play ("attack1");
		transform.GetComponent<Animator> ().SetBool ("isReact", false);
		foreach (GameObject ae in enemies) {
			if (Vector3.Distance (ae.transform.position, transform.position) <= ae.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ae != null) {
					transform.LookAt (new Vector3 (ae.transform.position.x, ae.transform.position.y - 0.1f, ae.transform.position.z));
				}
			}
		}
		foreach (GameObject ab in benemies) {
			if (Vector3.Distance (ab.transform.position, transform.position) <= ab.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ab != null) {
					transform.LookAt (new Vector3 (ab.transform.position.x, ab.transform.position.y - 0.1f, ab.transform.position.z));
				}
			}
		}
		leftpunch.GetComponent<CapsuleCollider> ().enabled = true;
		rightpunch.GetComponent<CapsuleCollider> ().enabled = false;
		rightkick.GetComponent<CapsuleCollider> ().enabled = false;
		leftpunch.GetComponent<AudioSource> ().PlayOneShot (punchsound);
		leftkick.GetComponent<CapsuleCollider> ().enabled = false;


		if (LevelManager.Instance.currentLevel.gameEnvirement == 1) {
			StartCoroutine	("punchparticles1");

		}
	}
	/// <summary>
	/// Right kick using the "attack2" state; no particle effect is spawned.
	/// </summary>
	private void kickBtn ()
	{
		aniControl = true;
		transform.GetComponent<Animator> ().Play ("attack2");
		transform.GetComponent<Animator> ().SetBool ("isReact", false);
		foreach (GameObject ae in enemies) {

			if (Vector3.Distance (ae.transform.position, transform.position) <= ae.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ae != null) {
					transform.LookAt (new Vector3 (ae.transform.position.x, ae.transform.position.y - 0.1f, ae.transform.position.z));
				}
			}
		}
		foreach (GameObject ab in benemies) {
			if (Vector3.Distance (ab.transform.position, transform.position) <= ab.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ab != null) {
					transform.LookAt (new Vector3 (ab.transform.position.x, ab.transform.position.y - 0.1f, ab.transform.position.z));
				}
			}
		}
		leftpunch.GetComponent<CapsuleCollider> ().enabled = false;
		rightpunch.GetComponent<CapsuleCollider> ().enabled = false;
		rightkick.GetComponent<CapsuleCollider> ().enabled = true;
		rightkick.GetComponent<AudioSource> ().PlayOneShot (punchsound);
		leftkick.GetComponent<CapsuleCollider> ().enabled = false;
	}
	/// <summary>
	/// Left kick using the "attack4" state; no particle effect is spawned.
	/// </summary>
	private void kickBtn2 ()
	{
		aniControl = true;
		transform.GetComponent<Animator> ().Play ("attack4");
		transform.GetComponent<Animator> ().SetBool ("isReact", false);
		foreach (GameObject ae in enemies) {

			if (Vector3.Distance (ae.transform.position, transform.position) <= ae.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ae != null) {
					transform.LookAt (new Vector3 (ae.transform.position.x, ae.transform.position.y - 0.1f, ae.transform.position.z));
				}
			}
		}
		foreach (GameObject ab in benemies) {
			if (Vector3.Distance (ab.transform.position, transform.position) <= ab.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ab != null) {
					transform.LookAt (new Vector3 (ab.transform.position.x, ab.transform.position.y - 0.1f, ab.transform.position.z));
				}
			}
		}
		leftpunch.GetComponent<CapsuleCollider> ().enabled = false;
		rightpunch.GetComponent<CapsuleCollider> ().enabled = false;
		rightkick.GetComponent<CapsuleCollider> ().enabled = false;
		leftkick.GetComponent<CapsuleCollider> ().enabled = true;
		leftkick.GetComponent<AudioSource> ().PlayOneShot (punchsound);
	}
	/// <summary>
	/// Enables TargetDefiner and the LineRenderers on EyeLasers children 0 and 1, and Laseroff
	/// turns them off after 1 second of scaled time. A second call within that second starts
	/// another Laseroff, and the first one to finish turns the lasers off.
	/// </summary>
	private void B_Fire ()
	{
		aniControl = true;
		iseyeslaser = true;
		transform.GetComponent<Animator> ().Play ("idle");
		EyeLasers.GetComponent<TargetDefiner> ().enabled = true;
		EyeLasers.transform.GetChild (0).gameObject.GetComponent<LineRenderer> ().enabled = true;
		EyeLasers.transform.GetChild (1).gameObject.GetComponent<LineRenderer> ().enabled = true;
		StartCoroutine ("Laseroff");
	}

	/// <summary>
	/// Unlike the other attacks, this enables all four limb colliders at once and plays the sound
	/// from the left kick.
	/// </summary>
	private void Fly ()
	{
		aniControl = true;
		transform.GetComponent<Animator> ().Play ("Fly");
		foreach (GameObject ae in enemies) {
			if (Vector3.Distance (ae.transform.position, transform.position) <= ae.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ae != null) {
					transform.LookAt (new Vector3 (ae.transform.position.x, ae.transform.position.y - 0.1f, ae.transform.position.z));
				}
			}
		}
		foreach (GameObject ab in benemies) {
			if (Vector3.Distance (ab.transform.position, transform.position) <= ab.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
				if (ab != null) {
					transform.LookAt (new Vector3 (ab.transform.position.x, ab.transform.position.y - 0.1f, ab.transform.position.z));
				}
			}
		}
		leftpunch.GetComponent<CapsuleCollider> ().enabled = true;
		rightpunch.GetComponent<CapsuleCollider> ().enabled = true;
		rightkick.GetComponent<CapsuleCollider> ().enabled = true;

		leftkick.GetComponent<CapsuleCollider> ().enabled = true;
		leftkick.GetComponent<AudioSource> ().PlayOneShot (punchsound);
	}

	/// <summary>
	/// Lifts the hero 10 units and hides every button child except 6, while showing the cash bar.
	/// The ground branch in OnControllerColliderHit undoes this state.
	/// </summary>
	private void Fly_Girl ()
	{
		aniControl = true;
		isFlying = true;
		transform.GetComponent<Animator> ().Play ("Flying Mode");
		// SendMessageUpwards calls f_herofly on the object tagged "maincamera2" and on its
		// parents.
		GameObject.FindWithTag ("maincamera2").SendMessageUpwards ("f_herofly");
		transform.position = new Vector3 (transform.position.x, transform.position.y + 10f, transform.position.z);
		btns.transform.GetChild (0).gameObject.SetActive (false);
		btns.transform.GetChild (1).gameObject.SetActive (false);
		btns.transform.GetChild (2).gameObject.SetActive (false);

		btns.transform.GetChild (3).gameObject.SetActive (false);
		btns.transform.GetChild (4).gameObject.SetActive (false);
		btns.transform.GetChild (5).gameObject.SetActive (false);
		btns.transform.GetChild (6).gameObject.SetActive (true);
		btns.transform.GetChild (7).gameObject.SetActive (false);

		cashbar.SetActive (true);

	}
	/// <summary>
	/// Alternates the camera: the first call sends f_herostart, and the second sends f_herofly and
	/// resets the count, so calls three and four repeat the cycle.
	/// </summary>
	private void CamChange ()
	{
		camchangecount++;
		if (camchangecount == 1) {
			GameObject.FindWithTag ("maincamera2").SendMessageUpwards ("f_herostart");
		}
		if (camchangecount == 2) {
			camchangecount = 0;

			GameObject.FindWithTag ("maincamera2").SendMessageUpwards ("f_herofly");
		}
	}


	void OnCollisionEnter (Collision hit)
	{ 
		// && binds tighter than ||, so this reads as (Enemy and Action) or (BEnemy and Action). A
		// hit counts only while the layer-0 animator state on this object or a parent carries the
		// "Action" tag.
		if (hit.collider.tag == "Enemy" && transform.GetComponentInParent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("Action") ||
		    hit.collider.tag == "BEnemy" && transform.GetComponentInParent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("Action")) {
			print ("Hit with " + hit.collider.name);
			hit.collider.gameObject.GetComponent<Animator> ().Play ("hit");
			hit.gameObject.GetComponent<AudioSource> ().PlayOneShot (hitsound);
			// Each counted contact removes one life, and each contact spawns the enemy's own
			// bloodparticles 1 unit above its pivot, destroyed after 1 second.
			hit.gameObject.GetComponent<EnemyController> ().enemylifecount--;
			GameObject currentparticles1;
			currentparticles1 = Instantiate (hit.gameObject.GetComponent<EnemyController> ().bloodparticles, new Vector3 (
				hit.transform.position.x, hit.transform.position.y + 1.0f, hit.transform.position.z), hit.transform.rotation);
			Destroy (currentparticles1, 1f);
		}
		if (hit.collider.tag == "things") {
			if (transform.GetComponentInParent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("Action")) {
				// Loose "things" get a push of 150 along the hero's forward, using the default
				// ForceMode.Force, but only during an "Action" state.
				hit.collider.GetComponent<Rigidbody> ().AddForce (transform.forward * 150.0f);
			}
		}
	}

	void OnCollisionExit (Collision hit)
	{
	
		// When contact with either kind of enemy ends, the CapsuleCollider on this same object is
		// disabled.
		if (hit.collider.tag == "Enemy" || hit.collider.tag == "BEnemy") {
			print ("Hit with " + hit.collider.name);
			transform.GetComponent<CapsuleCollider> ().enabled = false;
		}
	}

	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		// Called for CharacterController contacts. Each Cash object is destroyed on first touch,
		// so it pays out once.
		if (hit.collider.tag == "Cash") {
			hit.collider.gameObject.GetComponent<AudioSource> ().PlayOneShot (cashcollection);
			Destroy (hit.collider.gameObject);
			TotalCash = TotalCash + 100;
		}
		if (hit.collider.tag == "chair") {
			isBomb = true;
			if (!isBombmessage) {
				BombMessage.gameObject.SetActive (true);
				StartCoroutine ("textoffbomb");
			}
		}
		// Ordinary ground contact does nothing; only a landing after Fly_Girl restores the
		// buttons, hides the cash bar, idles the hero and sends SetTar2 to the camera.
		if (hit.collider.tag == "ground" && isFlying) {
			isFlying = false;

			btns.transform.GetChild (0).gameObject.SetActive (true);
			btns.transform.GetChild (1).gameObject.SetActive (true);
			btns.transform.GetChild (2).gameObject.SetActive (true);

			btns.transform.GetChild (3).gameObject.SetActive (true);
			btns.transform.GetChild (4).gameObject.SetActive (true);
			btns.transform.GetChild (5).gameObject.SetActive (true);
			btns.transform.GetChild (6).gameObject.SetActive (false);
			btns.transform.GetChild (7).gameObject.SetActive (true);
			cashbar.SetActive (false);
			transform.GetComponent<Animator> ().Play ("idle");
			GameObject.FindWithTag ("maincamera2").SendMessageUpwards ("SetTar2");
		}
		// Destroys secondplayerdummy, lifts the hero 10 units, shows the plane and starts
		// LevelComplete, whose latch ignores repeat contacts.
		if (hit.collider.tag == "holdgirl") {
			isGirlHold = true;
			Destroy (secondplayerdummy);
			transform.position = new Vector3 (transform.position.x, transform.position.y + 10, transform.position.z);
			plane.SetActive (true);
			StartCoroutine ("LevelComplete");
		}
	}
	/// <summary>
	/// After 5 seconds of scaled time, enables CharterScript on the touched object and tyrerotate
	/// on its children 0 to 3.
	/// </summary>
	IEnumerator TrafficOn (ControllerColliderHit hit)
	{
		yield return new WaitForSeconds (5f);


		hit.transform.GetComponent<CharterScript> ().enabled = true;
		hit.transform.GetChild (0).GetComponent<tyrerotate> ().enabled = true;
		hit.transform.GetChild (1).GetComponent<tyrerotate> ().enabled = true;
		hit.transform.GetChild (2).GetComponent<tyrerotate> ().enabled = true;
		hit.transform.GetChild (3).GetComponent<tyrerotate> ().enabled = true;


	}
	/// <summary>
	/// Same as TrafficOn but enables tyrerotate1 on the four children.
	/// </summary>
	IEnumerator TrafficOn1 (ControllerColliderHit hit)
	{
		yield return new WaitForSeconds (5f);


		hit.transform.GetComponent<CharterScript> ().enabled = true;
		hit.transform.GetChild (0).GetComponent<tyrerotate1> ().enabled = true;
		hit.transform.GetChild (1).GetComponent<tyrerotate1> ().enabled = true;
		hit.transform.GetChild (2).GetComponent<tyrerotate1> ().enabled = true;
		hit.transform.GetChild (3).GetComponent<tyrerotate1> ().enabled = true;


	}
	/// <summary>
	/// The controls are hidden almost at once. The success dialog follows about 2.5 seconds later,
	/// and only then is time frozen. The order matters because WaitForSeconds uses scaled time:
	/// freezing first would leave the coroutine waiting forever. The islevelcomplete latch ends any
	/// later start at once, so the dialog is shown once.
	/// </summary>
	IEnumerator LevelComplete(){
		if (islevelcomplete) {
			yield break;
		}
		islevelcomplete = true;
		yield return new WaitForSeconds (0.01f);
		btns.SetActive (false);
		joysticks.SetActive (false);
		pasuebtn.SetActive (false);

		yield return new WaitForSeconds (2.5f);
		GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ().Dia_Success ();
		Time.timeScale = 0f;
	}
	/// <summary>
	/// Has no latch, unlike LevelComplete. It disables the plane's AudioSource after 2 seconds,
	/// then shows the dialog and freezes time 3 seconds later, 5 seconds after the start.
	/// </summary>
	IEnumerator LevelComplete2(){
		yield return new WaitForSeconds (2f);
		plane.GetComponent<AudioSource> ().enabled = false;
		
		yield return new WaitForSeconds (3f);
		GameObject.FindWithTag ("MainCamera").GetComponent<GameDialogs> ().Dia_Success ();
		Time.timeScale = 0f;
	}
	IEnumerator Laseroff ()
	{
		yield return new WaitForSeconds (1f);
		iseyeslaser = false;
		EyeLasers.GetComponent<TargetDefiner> ().enabled = false;
		EyeLasers.transform.GetChild (0).gameObject.GetComponent<LineRenderer> ().enabled = false;
		EyeLasers.transform.GetChild (1).gameObject.GetComponent<LineRenderer> ().enabled = false;
	}
	/// <summary>
	/// Hides the bomb message after 3 seconds and sets the latch that keeps it hidden on later
	/// chair contacts.
	/// </summary>
	IEnumerator textoffbomb(){
		yield return new WaitForSeconds (3f);
		isBombmessage = true;
		BombMessage.gameObject.SetActive (false);
	}
	/// <summary>
	/// Sends f_herostart to the "maincamera2" object after a 2 second delay.
	/// </summary>
	IEnumerator viewchange ()
	{
		yield return new WaitForSeconds (2f);
		GameObject.FindWithTag ("maincamera2").SendMessageUpwards ("f_herostart");
	}

	/// <summary>
	/// Checks the flags only after the 0.7 second delay, then keeps particles true for 1.3 seconds
	/// after spawning. A punch at t=0 spawns at 0.7 and clears the flag at 2.0. A punch at t=1.0
	/// checks at 1.7 and spawns nothing.
	/// </summary>
	IEnumerator punchparticles ()
	{
		yield return new WaitForSeconds (0.7f);
		if (particles==false&&particles2==false) {
			particles = true;
			clone2 = Instantiate (chunks2, particlesPos.transform.position, particlesPos.transform.rotation);
			Destroy (clone2, 1f);
			yield return new WaitForSeconds (1.3f);
			particles = false;


		}
	}
	/// <summary>
	/// Same gating with particles2, held for 1.7 seconds. Each spawn overwrites clone21, and the
	/// clone is destroyed after 1 second.
	/// </summary>
	IEnumerator punchparticles1 ()
	{
		yield return new WaitForSeconds (0.7f);
		if (particles==false&&particles2==false) {
			particles2 = true;
			clone21 = Instantiate (chunks2, particlesPos1.transform.position, particlesPos1.transform.rotation);
			Destroy (clone21, 1f);
			yield return new WaitForSeconds (1.7f);
			particles2 = false;
		}
	}
	}
