/*
 * Runs one enemy's health and behaviour each frame. Start sets its hit count from the level
 * environment and its tag, and caches the Animator, the NavMeshAgent and the object tagged
 * CPlayer. Update shows damage by putting newmaterial on numbered child renderers as
 * enemylifecount falls, and swaps the enemy for a corpse at zero. It then measures the distance to
 * the Player and CPlayer objects and, toward the nearer one, attacks, chases with the NavMeshAgent
 * or patrols with SWS.navMove. Every branch sets all five movement flags, so exactly one of them
 * is true afterwards.
 */
using UnityEngine;


public class EnemyController : MonoBehaviour
{
	/// <summary>
	/// Looked up once in Start, so it stays null when no CPlayer exists at startup.
	/// </summary>
	private GameObject cplayer;
	/// <summary>
	/// Recomputed every frame: edistance to the Player object, cpdistance to cplayer.
	/// </summary>
	public float edistance,cpdistance;
	public bool reactioncheck;
	public bool deathcheck;
	public AudioClip reactsound;
	public GameObject deadcharacter;
	UnityEngine.AI.NavMeshAgent newagent;
	Animator eanimator;
	public Material newmaterial;
	public int enemylifecount;
	public GameObject bloodparticles;
	public bool attackbool,runcheck;
	public bool playercheck;

	// Use this for initialization
	void Start ()
	{
		// Environment 0 gives 10 hits to objects tagged Enemy and 20 to others; any other
		// environment gives 6 and 10.
		if(LevelManager.Instance.currentLevel.gameEnvirement == 0)
		{
			if(transform.tag == "Enemy")
			{
				transform.GetComponent<EnemyController> ().enemylifecount = 10;
			}
			else
			{
				transform.GetComponent<EnemyController> ().enemylifecount = 20;
			}
		}
		else
		{
			if(transform.tag == "Enemy")
			{
				transform.GetComponent<EnemyController> ().enemylifecount = 6;
			}
			else
			{
				transform.GetComponent<EnemyController> ().enemylifecount = 10;
			}
		}
		playercheck = false;
		cpdistance = 0;
		edistance = 0;
		attackbool = false;
		runcheck = false;
		cplayer = GameObject.FindWithTag ("CPlayer");
		reactioncheck = false;
		deathcheck = false;
		eanimator = GetComponent<Animator> ();
		newagent = GetComponent<UnityEngine.AI.NavMeshAgent> ();
	}
	
	// Update is called once per frame
	void Update ()
	{

		// For objects tagged Enemy, the six renderers under the first child are coloured one by
		// one at counts 5 down to 0. The checks are cumulative, so a count of 3 puts newmaterial
		// on children 0, 1 and 2, and the same materials are set again every frame.
		if(transform.tag == "Enemy")
		{

			if(enemylifecount<=5)
			{
				transform.GetChild (0).GetChild (0).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=4)
			{
				transform.GetChild (0).GetChild (1).gameObject.GetComponent<Renderer> ().material =newmaterial;
			}
			if(enemylifecount<=3)
			{
				transform.GetChild (0).GetChild (2).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=2)
			{
				transform.GetChild (0).GetChild (3).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=1)
			{
				transform.GetChild (0).GetChild (4).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=0)
			{
				// 15 marks the enemy as dead, so the check at 0 and below passes only once.
				enemylifecount = 15;
				// deathcheck stops a second corpse and a second kill count even if the count is
				// reset to 0 again.
				if(!deathcheck)
				{
					transform.GetChild (0).GetChild (5).gameObject.GetComponent<Renderer> ().material = newmaterial;
					Instantiate (deadcharacter, transform.position, this.transform.rotation);
					// Destroy takes effect at the end of the frame, so the rest of this Update
					// still runs once more.
					Destroy (this.gameObject);
					HeroController.KilledEnemyCount ++;
					deathcheck = true;
				}
			}

			// Runs in the frame of death because the destroy is deferred, returning the Player's
			// animator from reacting to idle.
			if(deathcheck && enemylifecount == 15)
			{
				print ("Enemy Life is " + enemylifecount);
				print ("Enemy Dead " + deathcheck);
				GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetBool ("isReact", false);
				GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetBool ("isidle", true);
			}
		}
		else
		{
			// Other tags have ten renderers, indices 0 to 9, coloured at counts 9 down to 0. With
			// a starting count of 20, nothing changes until the count reaches 9.
			if(enemylifecount<=9)
			{
				transform.GetChild (0).GetChild (0).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=8)
			{
				transform.GetChild (0).GetChild (1).gameObject.GetComponent<Renderer> ().material =newmaterial;
			}
			if(enemylifecount<=7)
			{
				transform.GetChild (0).GetChild (2).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=6)
			{
				transform.GetChild (0).GetChild (3).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=5)
			{
				transform.GetChild (0).GetChild (4).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=4)
			{
				transform.GetChild (0).GetChild (5).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=3)
			{
				transform.GetChild (0).GetChild (6).gameObject.GetComponent<Renderer> ().material =newmaterial;
			}
			if(enemylifecount<=2)
			{
				transform.GetChild (0).GetChild (7).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=1)
			{
				transform.GetChild (0).GetChild (8).gameObject.GetComponent<Renderer> ().material = newmaterial;
			}
			if(enemylifecount<=0)
			{
				enemylifecount = 15;
				if(!deathcheck)
				{
					transform.GetChild (0).GetChild (9).gameObject.GetComponent<Renderer> ().material = newmaterial;
					Instantiate (deadcharacter, transform.position, this.transform.rotation);
					Destroy (this.gameObject);
					HeroController.KilledEnemyCount ++;
					deathcheck = true;
				}
			}

			if(deathcheck && enemylifecount == 15)
			{
				print ("Enemy Life is " + enemylifecount);
				print ("Enemy Dead " + deathcheck);
				GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetBool ("isReact", false);
				GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetBool ("isidle", true);
			}
		}
		// This needs an object tagged Player in the scene. It is looked up by tag here and again
		// in the branches below.
		edistance = Vector3.Distance (transform.position, GameObject.FindWithTag ("Player").transform.position);

		if(cplayer != null)
		{
			cpdistance = Vector3.Distance (transform.position, cplayer.transform.position);
		}
		else
		{
			// Infinity makes edistance always the smaller, so without a CPlayer the enemy only
			// reacts to the Player.
			cpdistance = Mathf.Infinity;
		}

		// The nearer target wins, and a tie goes to CPlayer. For example, Player at 12 and CPlayer
		// at 8 takes the CPlayer branch; Player at 25 and CPlayer at 30 takes the Player branch,
		// but that is beyond 20, so the enemy patrols.
		if(edistance<cpdistance)
		{
			// The Player is engaged only within 20 units and only while HeroController.isFlying is
			// false; otherwise the enemy patrols.
			if (edistance <= 20 && !HeroController.isFlying) {

				if (edistance <= transform.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
					transform.GetComponent<Animator> ().SetBool ("isidle", false);
					transform.GetComponent<Animator> ().SetBool ("isRunning", false);
					transform.GetComponent<Animator> ().SetBool ("isWalking", false);
					transform.GetComponent<Animator> ().SetBool ("isReact", false);
					// The agent is still aimed 0.5 units above the Player while attacking, and
					// navMove is turned off so it does not fight the agent.
					newagent.SetDestination (new Vector3 (GameObject.FindWithTag ("Player").transform.position.x, GameObject.FindWithTag ("Player").transform.position.y + 0.5f, GameObject.FindWithTag ("Player").transform.position.z));
					transform.LookAt (GameObject.FindWithTag ("Player").transform.position);
					transform.GetComponent<Animator> ().SetBool ("isAttack1", true);
					transform.GetComponent<SWS.navMove> ().enabled = false;

				} else if (edistance > transform.GetComponent<UnityEngine.AI.NavMeshAgent> ().stoppingDistance) {
					// This condition is the exact complement of the one above, so it always runs
					// when the enemy is not attacking.
					newagent.SetDestination (GameObject.FindWithTag ("Player").transform.position);
					transform.GetComponent<Animator> ().SetBool ("isidle", false);
					transform.GetComponent<Animator> ().SetBool ("isRunning", true);
					transform.GetComponent<Animator> ().SetBool ("isAttack1", false);
					transform.GetComponent<Animator> ().SetBool ("isWalking", false);
					transform.GetComponent<Animator> ().SetBool ("isReact", false);
					// The AudioSource on the second child is switched off in the chase and patrol
					// branches.
					transform.GetChild (1).GetComponent<AudioSource> ().enabled = false;
					transform.GetComponent<SWS.navMove> ().enabled = false;

				}
			} else {

				transform.GetComponent<Animator> ().SetBool ("isidle", false);
				transform.GetComponent<Animator> ().SetBool ("isRunning", false);
				transform.GetComponent<Animator> ().SetBool ("isAttack1", false);
				transform.GetComponent<Animator> ().SetBool ("isWalking", true);
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetChild (1).GetComponent<AudioSource> ().enabled = false;
				// Waypoint movement is re-enabled only for patrol; the chase and attack branches
				// disable it.
				transform.GetComponent<SWS.navMove> ().enabled = true;

			}
		}else if(cpdistance<=15 && cplayer != null)
		{
			
			// CPlayer is engaged only within 15 units and only when it is no farther away than the
			// Player.
			if(cpdistance <= transform.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance)
			{
				transform.GetComponent<Animator> ().SetBool ("isidle", false);
				transform.GetComponent<Animator> ().SetBool ("isRunning", false);
				transform.GetComponent<Animator> ().SetBool ("isWalking", false);
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.LookAt (cplayer.transform.position);
				// Attacking also clears the CPlayer's own isReact flag.
				cplayer.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetComponent<Animator> ().SetBool ("isAttack1", true);
				transform.GetComponent<SWS.navMove> ().enabled = false;

			}
			else 
			{
				newagent.SetDestination (cplayer.transform.position);
				transform.GetComponent<Animator> ().SetBool ("isidle", false);
				transform.GetComponent<Animator> ().SetBool ("isRunning", true);
				transform.GetComponent<Animator> ().SetBool ("isAttack1", false);
				transform.GetComponent<Animator> ().SetBool ("isWalking", false);
				transform.GetComponent<Animator> ().SetBool ("isReact", false);
				transform.GetChild (1).GetComponent<AudioSource>().enabled = false;
				transform.GetComponent<SWS.navMove>().enabled = false;
			}
			
		}else
		{
			// When CPlayer is the nearer target but beyond 15 units, the enemy patrols the same
			// way as in the Player branch.
			transform.GetComponent<Animator> ().SetBool ("isidle", false);
			transform.GetComponent<Animator> ().SetBool ("isRunning", false);
			transform.GetComponent<Animator> ().SetBool ("isAttack1", false);
			transform.GetComponent<Animator> ().SetBool ("isWalking", true);
			transform.GetComponent<Animator> ().SetBool ("isReact", false);
			transform.GetChild (1).GetComponent<AudioSource> ().enabled = false;
			transform.GetComponent<SWS.navMove> ().enabled = true;
		}
	}
}
