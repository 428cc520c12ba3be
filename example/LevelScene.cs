// The example's level scene: it does the engine's part on the stand-in engine in stubs/.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// A level scene laid out in code, as the level scene and its prefabs would hold it, with blank
/// placeholders for art and sound. Wait runs its frames; Press and Touch hand the hero what its
/// buttons and the physics would.
/// </summary>
public class LevelScene
{
	public const float frame = 0.02f;
	public static readonly string[] buttons = { "punchBtn", "punchBtn2", "kickBtn", "kickBtn2", "Fly", "Fly_Girl", "B_Fire", "CamChange" };
	static readonly string[] collisions = { "Enemy", "BEnemy", "things" }, hits = { "Cash", "chair", "ground", "holdgirl" };
	// The kills at which each level hands its wave to EnemySpawner1, as HeroController counts them.
	static readonly int[] firstThreshold = { 8, 13, 18, 23, 23, 23, 26, 26, 26, 33, 33, 33, 35, 35, 35 };

	public GameObject hero, enemy, benemy, companion;
	public HeroController controller;
	public herohealth health;
	public GameDialogs dialogs;
	public SecondCamera camera2;
	public EnemySpawner1 wave;
	Transform[] waypoints;

	public LevelScene (int level = 1, int environment = 0, int waveSize = 2)
	{
		Engine.Clear ();
		Make ("LevelManager").AddComponent<LevelManager> ().currentLevel = new Level { levelNumber = level, gameEnvirement = environment, benemycount = waveSize };
		waypoints = new [] { Make ("waypoint", pos: new Vector3 (15, 0, 40)).transform, Make ("waypoint", pos: new Vector3 (15, 0, -40)).transform };
		Hero ();

		GameObject main = Make ("MainCamera", "MainCamera");
		health = main.AddComponent<herohealth> ();
		health.lifecount = 0.05f;
		dialogs = main.AddComponent<GameDialogs> ();
		dialogs.successdialog = Make ("success dialog");
		dialogs.successdialog.SetActive (false);
		benemy = Enemy ("BEnemy", 10);
		wave = Spawner<EnemySpawner1> (main, benemy, 0);
		wave.enabled = false;
		camera2 = Make ("Camera2", "maincamera2").AddComponent<SecondCamera> ();
		camera2.hero = hero;
		camera2.startview = new Vector3 (0, 3, -6);
		camera2.flyview = new Vector3 (0, 8, -14);

		foreach (var p in new [] { new Vector3 (30, 0, 0), new Vector3 (0, 0, 30), new Vector3 (-30, 0, 0) })
			Make ("police spawn", "Police spawn position", p);
		foreach (var p in new [] { new Vector3 (0, 0, -30), new Vector3 (30, 0, -30) })
			Make ("gun spawn", "Gun spawn position", p);
		enemy = Enemy ("Enemy", 6);
		Object.Instantiate (enemy, new Vector3 (25, 0, 25), Quaternion.identity);
		Object.Instantiate (enemy, new Vector3 (-25, 0, 25), Quaternion.identity);
		int rest = firstThreshold [System.Math.Clamp (level, 1, 15) - 1] - 2;
		Spawner<EnemySpawner2> (Make ("EnemySpawner2"), enemy, rest / 3);
		Spawner<EnemySpawner3> (Make ("EnemySpawner3"), enemy, rest / 3);
		Spawner<EnemySpawner5> (Make ("EnemySpawner5"), enemy, rest - 2 * (rest / 3));

		companion = Make ("Companion", "CPlayer", new Vector3 (-40, 0, -40));
		companion.AddComponent<Animator> ();
		foreach (var x in new [] { 5f, -5f })
			Touchable ("cash", "Cash", new Vector3 (x, 0, 5)).AddComponent<AudioSource> ();
		Touchable ("chair", "chair", new Vector3 (0, 0, -5));
		Touchable ("girl", "holdgirl", new Vector3 (8, 0, -8));
		Touchable ("ground", "ground", new Vector3 ());
		Touchable ("crate", "things", new Vector3 (2, 0, 2)).AddComponent<Rigidbody> ();
	}

	void Hero ()
	{
		hero = Make ("Hero", "Player");
		Animator animator = hero.AddComponent<Animator> ();
		animator.boolStates = new Dictionary<string, string> { ["isReact"] = "react", ["isidle"] = "idle", ["isDead"] = "Dead" };
		foreach (string state in new [] { "punch", "attack1", "attack2", "attack4", "Fly" })
			animator.stateTags [state] = "Action";
		hero.AddComponent<CapsuleCollider> ();
		hero.AddComponent<CharacterController> ();
		HeroController c = controller = hero.AddComponent<HeroController> ();
		GameObject[] limbs = new [] { "rightpunch", "leftpunch", "rightkick", "leftkick" }.Select (n => Make (n, parent: hero, pos: new Vector3 (0, 1, 0.5f))).ToArray ();
		foreach (GameObject limb in limbs) {
			limb.AddComponent<CapsuleCollider> ().enabled = false;
			limb.AddComponent<AudioSource> ();
		}
		(c.rightpunch, c.leftpunch, c.rightkick, c.leftkick) = (limbs [0], limbs [1], limbs [2], limbs [3]);
		Make ("aim line", parent: hero).AddComponent<LineRenderer> ();
		c.EyeLasers = Make ("EyeLasers", parent: hero, pos: new Vector3 (0, 1.8f, 0.1f));
		c.EyeLasers.AddComponent<TargetDefiner> ().enabled = false;
		foreach (float x in new [] { -0.05f, 0.05f })
			Make ("eye", parent: c.EyeLasers, pos: new Vector3 (x, 1.8f, 0.1f)).AddComponent<LineRenderer> ().enabled = false;
		c.particlesPos = Make ("particlesPos", parent: hero, pos: new Vector3 (0.5f, 1, 1));
		c.particlesPos1 = Make ("particlesPos1", parent: hero, pos: new Vector3 (-0.5f, 1, 1));
		c.chunks2 = Template ("debris");
		(c.punchsound, c.hitsound, c.cashcollection) = (new AudioClip { name = "punch" }, new AudioClip { name = "hit" }, new AudioClip { name = "cash" });

		GameObject ui = Make ("UI");
		c.KilledEnemies = Make ("KilledEnemies", parent: ui).AddComponent<Text> ();
		c.btns = Make ("btns", parent: ui);
		for (int i = 0; i < 8; i++)
			Make ("btn" + i, parent: c.btns).SetActive (i != 6);
		c.joysticks = Make ("joysticks", parent: ui);
		c.pasuebtn = Make ("pausebtn", parent: ui);
		c.cashbar = Make ("cashbar", parent: ui);
		c.cashbar.SetActive (false);
		c.CashEarned = Make ("CashEarned", parent: c.cashbar).AddComponent<Text> ();
		c.BombMessage = Make ("BombMessage", parent: ui).AddComponent<Text> ();
		c.BombMessage.gameObject.SetActive (false);
		c.plane = Make ("plane");
		c.plane.AddComponent<AudioSource> ();
		c.plane.SetActive (false);
		c.secondplayerdummy = Make ("girl dummy");
	}

	// An enemy template, as EnemyController, HeroController and the spawners expect it.
	GameObject Enemy (string tag, int parts)
	{
		GameObject e = Template (tag, tag);
		e.AddComponent<NavMeshAgent> ().stoppingDistance = 1.5f;
		e.AddComponent<Animator> ().boolStates = new Dictionary<string, string> { ["isAttack1"] = "attack", ["isRunning"] = "run", ["isWalking"] = "walk", ["isidle"] = "idle", ["isReact"] = "react" };
		e.AddComponent<SWS.navMove> ().waypoints = waypoints;
		e.AddComponent<AudioSource> ();
		e.AddComponent<CapsuleCollider> ();
		GameObject body = Make ("body", parent: e);
		for (int i = 0; i < parts; i++)
			Make ("part" + i, parent: body).AddComponent<Renderer> ();
		Make ("attack sound", parent: e).AddComponent<AudioSource> ().enabled = false;
		e.AddComponent<EnemyAttackController> ().raycube = Make ("raycube", parent: e, pos: new Vector3 (0, 1, 0.5f));
		EnemyController ec = e.AddComponent<EnemyController> ();
		ec.deadcharacter = Template ("dead " + tag);
		ec.bloodparticles = Template ("blood");
		ec.newmaterial = new Material { name = "hurt" };
		return e;
	}

	T Spawner<T> (GameObject on, GameObject template, int count) where T : MonoBehaviour, new()
	{
		dynamic s = on.AddComponent<T> ();
		s.Player = hero;
		s.enemies = new [] { template };
		s.eneCount = count;
		s.startWait = 1;
		s.spawnWait = 1f;
		s.waveWait = 1;
		return s;
	}

	public static GameObject Make (string name, string tag = "Untagged", Vector3 pos = new Vector3 (), GameObject parent = null)
	{
		GameObject g = new GameObject (name) { tag = tag };
		g.transform.position = pos;
		g.transform.parent = parent?.transform;
		return g;
	}

	static GameObject Template (string name, string tag = "Untagged")
	{
		GameObject g = Make (name, tag);
		g.prefab = true;
		return g;
	}

	static GameObject Touchable (string name, string tag, Vector3 pos)
	{
		GameObject g = Make (name, tag, pos);
		g.AddComponent<Collider> ();
		return g;
	}

	public void Wait (float seconds)
	{
		for (int i = 0; i < System.Math.Round (seconds / frame); i++)
			Engine.Step (frame);
	}

	public void Press (string button) => hero.SendMessage (button);

	// What the engine reports when the hero meets the nearest active object with the tag.
	public bool Touch (string tag)
	{
		GameObject other = GameObject.FindGameObjectsWithTag (tag).OrderBy (g => Vector3.Distance (g.transform.position, hero.transform.position)).FirstOrDefault ();
		if (other == null || !collisions.Contains (tag) && !hits.Contains (tag))
			return false;
		Collider collider = other.GetComponent<Collider> ();
		if (collisions.Contains (tag)) {
			hero.SendMessage ("OnCollisionEnter", new Collision (collider));
			hero.SendMessage ("OnCollisionExit", new Collision (collider));
		} else {
			hero.SendMessage ("OnControllerColliderHit", new ControllerColliderHit (collider));
		}
		return true;
	}

	public string State ()
	{
		var armed = new [] { controller.rightpunch, controller.leftpunch, controller.rightkick, controller.leftkick }.Where (l => l.GetComponent<CapsuleCollider> ().enabled).Select (l => l.name);
		return $"kills {HeroController.KilledEnemyCount} | cash {controller.CashEarned.text} | bomb message {controller.BombMessage.gameObject.activeSelf}"
			+ $" | life {health.lifecount:0.####} end {herohealth.lifeEnd} | hero {hero.tag} {hero.GetComponent<Animator> ().state} | armed {string.Join (",", armed.DefaultIfEmpty ("none"))}"
			+ $" | flying {HeroController.isFlying} | lasers {controller.EyeLasers.GetComponent<TargetDefiner> ().enabled} | camera {(camera2.view.Equals (camera2.flyview) ? "fly" : "start")}"
			+ $" | enemies {GameObject.FindGameObjectsWithTag ("Enemy").Length} benemies {GameObject.FindGameObjectsWithTag ("BEnemy").Length} | success {dialogs.successdialog.activeSelf} | timescale {Time.timeScale}";
	}
}
