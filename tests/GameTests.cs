using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// The scene and the hero's counters are static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// What the game does, played through the example's level scene and the real classes of src/, then
/// the rules and branches that it rests on.
/// </summary>
public class GameTests
{
	const float frame = LevelScene.frame;
	static readonly Vector3 p0 = new Vector3 (20, 0, 0), p1 = new Vector3 (0, 0, 20), p2 = new Vector3 (-20, 0, 0);

	static LevelScene Play (int level = 1, int environment = 0)
	{
		LevelScene s = new LevelScene (level, environment);
		s.Wait (frame);
		return s;
	}

	static GameObject[] Named (string name) => GameObject.FindGameObjectsWithTag ("Untagged").Where (g => g.name == name).ToArray ();
	static GameObject FirstEnemy () => GameObject.FindGameObjectsWithTag ("Enemy") [0];
	static GameObject[] Limbs (LevelScene s) => new [] { s.controller.rightpunch, s.controller.leftpunch, s.controller.rightkick, s.controller.leftkick };
	static string State (GameObject g) => g.GetComponent<Animator> ().state;

	static bool Until (System.Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done (); t += frame)
			Engine.Step (frame);
		return done ();
	}

	[Theory]
	[InlineData ("punchBtn", "punch", 0, true)]
	[InlineData ("punchBtn2", "attack1", 1, true)]
	[InlineData ("kickBtn", "attack2", 2, false)]
	[InlineData ("kickBtn2", "attack4", 3, false)]
	public void MeleeAttackTurnsToTheEnemyAndArmsOnlyItsLimb (string button, string state, int limb, bool debris)
	{
		LevelScene s = Play (environment: 1);
		FirstEnemy ().transform.position = new Vector3 (1, 0, 0);
		s.Press (button);
		Assert.Equal (state, State (s.hero));
		Assert.True (s.hero.transform.forward.x > 0.9f);
		Assert.Equal (Enumerable.Range (0, 4).Select (i => i == limb), Limbs (s).Select (l => l.GetComponent<CapsuleCollider> ().enabled));
		Assert.Same (s.controller.punchsound, Limbs (s) [limb].GetComponent<AudioSource> ().played);
		s.Wait (0.6f);
		Assert.Empty (Named ("debris(Clone)"));
		s.Wait (0.2f);
		Assert.Equal (debris ? 1 : 0, Named ("debris(Clone)").Length);
		s.Wait (1f);
		Assert.Empty (Named ("debris(Clone)"));
	}

	[Theory]
	[InlineData ("Enemy", 10)]
	[InlineData ("BEnemy", 20)]
	public void HitLandsAndPropIsPushedOnlyInAnActionState (string tag, int life)
	{
		LevelScene s = Play ();
		GameObject enemy = Object.Instantiate (tag == "Enemy" ? s.enemy : s.benemy, new Vector3 (1, 0, 0), Quaternion.identity);
		s.Wait (frame);
		Rigidbody prop = GameObject.FindWithTag ("things").GetComponent<Rigidbody> ();
		s.Touch (tag);
		s.Touch ("things");
		Assert.Equal (life, enemy.GetComponent<EnemyController> ().enemylifecount);
		Assert.Null (enemy.GetComponent<AudioSource> ().played);
		Assert.Equal (0f, prop.force.magnitude);

		s.Press ("punchBtn");
		s.Touch (tag);
		s.Touch ("things");
		Assert.Equal (life - 1, enemy.GetComponent<EnemyController> ().enemylifecount);
		Assert.Equal ("hit", State (enemy));
		Assert.Same (s.controller.hitsound, enemy.GetComponent<AudioSource> ().played);
		Assert.Single (Named ("blood(Clone)"));
		Assert.True (prop.force.magnitude > 0f);
		Assert.False (s.hero.GetComponent<CapsuleCollider> ().enabled);
		s.Wait (1.1f);
		Assert.Empty (Named ("blood(Clone)"));
	}

	[Theory]
	[InlineData ("Enemy", 5, 6)]
	[InlineData ("BEnemy", 9, 10)]
	public void EnemyBodyTurnsAsLifeFallsAndTheDeadBodyReplacesIt (string tag, int firstTurn, int parts)
	{
		LevelScene s = Play ();
		GameObject enemy = tag == "Enemy" ? FirstEnemy () : Object.Instantiate (s.benemy, new Vector3 (40, 0, 40), Quaternion.identity);
		EnemyController ec = enemy.GetComponent<EnemyController> ();
		Renderer[] body = Enumerable.Range (0, parts).Select (i => enemy.transform.GetChild (0).GetChild (i).GetComponent<Renderer> ()).ToArray ();
		s.Wait (frame);
		ec.enemylifecount = firstTurn;
		s.Wait (frame);
		Assert.Equal (1, body.Count (r => r.material == ec.newmaterial));
		s.Press ("punchBtn");
		ec.enemylifecount = 0;
		s.Wait (frame);
		Assert.True (enemy == null);
		Assert.All (body, r => Assert.Same (ec.newmaterial, r.material));
		Assert.Single (Named ("dead " + tag + "(Clone)"));
		Assert.Equal (1, HeroController.KilledEnemyCount);
		Assert.Equal ("idle", State (s.hero));
	}

	[Theory]
	[InlineData (0, 10, 20)]
	[InlineData (1, 6, 10)]
	public void EnemyHealthFollowsEnvironmentAndTag (int environment, int enemyLife, int benemyLife)
	{
		LevelScene s = Play (environment: environment);
		GameObject benemy = Object.Instantiate (s.benemy, new Vector3 (40, 0, 40), Quaternion.identity);
		s.Wait (frame);
		Assert.Equal (enemyLife, FirstEnemy ().GetComponent<EnemyController> ().enemylifecount);
		Assert.Equal (benemyLife, benemy.GetComponent<EnemyController> ().enemylifecount);
	}

	[Fact]
	public void PatrollingEnemyLeavesItsPathToChaseAndAttackTheHero ()
	{
		LevelScene s = Play ();
		s.health.lifecount = 100f;
		GameObject enemy = FirstEnemy ();
		Assert.Equal ("walk", State (enemy));
		Assert.True (Until (() => State (enemy) != "walk", 30f));
		Assert.Equal ("run", State (enemy));
		Assert.InRange (Vector3.Distance (enemy.transform.position, s.hero.transform.position), 19f, 20f);
		Assert.False (enemy.GetComponent<SWS.navMove> ().enabled);
		Assert.True (Until (() => State (enemy) == "attack", 10f));
		Assert.True (Vector3.Distance (enemy.transform.position, s.hero.transform.position) <= 1.5f);
	}

	[Fact]
	public void EnemyPatrolsWhileTheHeroFliesAndGoesForACloserCompanion ()
	{
		LevelScene s = Play ();
		GameObject enemy = FirstEnemy ();
		enemy.transform.position = new Vector3 (5, 0, 0);
		s.Press ("Fly_Girl");
		s.Wait (frame);
		Assert.Equal ("walk", State (enemy));
		Assert.True (enemy.GetComponent<SWS.navMove> ().enabled);

		s.companion.transform.position = new Vector3 (12, 0, 0);
		s.Wait (frame);
		Assert.Equal ("run", State (enemy));
		Assert.False (enemy.GetComponent<SWS.navMove> ().enabled);
		Assert.True (Until (() => State (enemy) == "attack", 5f));
		Assert.True (Vector3.Distance (enemy.transform.position, s.companion.transform.position) <= 1.5f);
	}

	[Fact]
	public void AttackingEnemyWearsTheHeroDownUntilItDies ()
	{
		LevelScene s = Play ();
		s.health.lifecount = 0.002f;
		GameObject enemy = FirstEnemy ();
		enemy.transform.position = new Vector3 (1, 0, 0);
		s.Wait (0.1f);
		Assert.InRange (s.health.lifecount, 0f, 0.0019f);
		Assert.True (enemy.transform.GetChild (1).GetComponent<AudioSource> ().enabled);
		Assert.Equal ("Player", s.hero.tag);
		s.Wait (0.5f);
		Assert.True (herohealth.lifeEnd);
		Assert.Equal ("playerdead", s.hero.tag);
		Assert.Equal ("Dead", State (s.hero));
		Assert.False (s.hero.GetComponent<CapsuleCollider> ().enabled);
		Assert.False (s.hero.GetComponent<CharacterController> ().enabled);
		Assert.False (s.hero.transform.GetChild (4).GetComponent<LineRenderer> ().enabled);
		Assert.Equal ("idle", State (enemy));
	}

	[Fact]
	public void KillsHandTheWaveToEnemySpawner1OnceThenCompleteTheLevel ()
	{
		LevelScene s = Play ();
		s.health.lifecount = 100f;
		HeroController.KilledEnemyCount = 8;
		s.Wait (frame);
		Assert.Equal ("8", s.controller.KilledEnemies.text);
		Assert.True (s.wave.enabled);
		Assert.Equal (2, s.wave.eneCount);
		s.Wait (6f);
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("BEnemy").Length);

		HeroController.KilledEnemyCount = 10;
		s.Wait (0.1f);
		Assert.False (s.controller.btns.activeSelf || s.controller.joysticks.activeSelf || s.controller.pasuebtn.activeSelf);
		Assert.False (s.dialogs.successdialog.activeSelf);
		s.Wait (2.5f);
		Assert.True (s.dialogs.successdialog.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		s.dialogs.successdialog.SetActive (false);
		Time.timeScale = 1f;
		s.Wait (3f);
		Assert.False (s.dialogs.successdialog.activeSelf);
	}

	[Theory]
	[InlineData (2, 13, 15)]
	[InlineData (7, 26, 30)]
	[InlineData (11, 33, 35)]
	[InlineData (15, 35, 40)]
	public void EachLevelHasItsOwnThresholds (int level, int first, int second)
	{
		LevelScene s = Play (level);
		s.health.lifecount = 100f;
		HeroController.KilledEnemyCount = first - 1;
		s.Wait (frame);
		Assert.False (s.wave.enabled);
		HeroController.KilledEnemyCount = first;
		s.Wait (frame);
		Assert.True (s.wave.enabled);
		HeroController.KilledEnemyCount = second - 1;
		s.Wait (0.1f);
		Assert.True (s.controller.btns.activeSelf);
		HeroController.KilledEnemyCount = second;
		s.Wait (0.1f);
		Assert.False (s.controller.btns.activeSelf);
	}

	[Fact]
	public void FlightLiftsTheHeroAndLandingRestoresButtonsAndCamera ()
	{
		LevelScene s = Play ();
		GameObject[] buttons = Enumerable.Range (0, 8).Select (i => s.controller.btns.transform.GetChild (i).gameObject).ToArray ();
		s.Press ("Fly_Girl");
		s.Wait (frame);
		Assert.Equal (10f, s.hero.transform.position.y);
		Assert.True (HeroController.isFlying);
		Assert.Equal (new [] { 6 }, Enumerable.Range (0, 8).Where (i => buttons [i].activeSelf));
		Assert.True (s.controller.cashbar.activeSelf);
		Assert.Equal (s.hero.transform.position + s.camera2.flyview, s.camera2.transform.position);
		s.Press ("Fly");
		Assert.Equal ("Fly", State (s.hero));
		Assert.All (Limbs (s), l => Assert.True (l.GetComponent<CapsuleCollider> ().enabled));

		s.Touch ("ground");
		s.Wait (frame);
		Assert.False (HeroController.isFlying);
		Assert.Equal (new [] { 0, 1, 2, 3, 4, 5, 7 }, Enumerable.Range (0, 8).Where (i => buttons [i].activeSelf));
		Assert.False (s.controller.cashbar.activeSelf);
		Assert.Equal ("idle", State (s.hero));
		Assert.Equal (s.hero.transform.position + s.camera2.startview, s.camera2.transform.position);
	}

	[Fact]
	public void EyeLasersAimAtTheNearestEnemyForOneSecond ()
	{
		LevelScene s = Play ();
		GameObject enemy = FirstEnemy ();
		enemy.transform.position = new Vector3 (0, 0, 8);
		enemy.GetComponent<NavMeshAgent> ().speed = 0f;
		Transform[] eyes = { s.controller.EyeLasers.transform.GetChild (0), s.controller.EyeLasers.transform.GetChild (1) };
		s.Press ("B_Fire");
		s.Wait (0.9f);
		Assert.True (s.controller.EyeLasers.GetComponent<TargetDefiner> ().enabled);
		foreach (Transform eye in eyes) {
			Assert.True (eye.GetComponent<LineRenderer> ().enabled);
			Assert.Equal (new [] { eye.position, enemy.transform.position }, eye.GetComponent<LineRenderer> ().positions);
		}
		s.Wait (0.2f);
		Assert.False (HeroController.iseyeslaser || s.controller.EyeLasers.GetComponent<TargetDefiner> ().enabled);
		Assert.All (eyes, eye => Assert.False (eye.GetComponent<LineRenderer> ().enabled));
	}

	[Fact]
	public void CamChangeAlternatesTheSecondCameraBetweenStartAndFlyingViews ()
	{
		LevelScene s = Play ();
		foreach (Vector3 view in new [] { s.camera2.startview, s.camera2.flyview, s.camera2.startview, s.camera2.flyview }) {
			s.Press ("CamChange");
			s.Wait (frame);
			Assert.Equal (s.hero.transform.position + view, s.camera2.transform.position);
		}
	}

	[Fact]
	public void CashIsCountedAndShownAndTheChairShowsTheBombMessageOnce ()
	{
		LevelScene s = Play ();
		GameObject cash = GameObject.FindGameObjectsWithTag ("Cash") [0];
		s.Touch ("Cash");
		s.Wait (frame);
		Assert.True (cash == null);
		Assert.Same (s.controller.cashcollection, cash.GetComponent<AudioSource> ().played);
		s.Touch ("Cash");
		s.Wait (frame);
		Assert.Equal ("200", s.controller.CashEarned.text);

		s.Touch ("chair");
		s.Wait (frame);
		Assert.True (HeroController.isBomb);
		Assert.True (s.controller.BombMessage.gameObject.activeSelf);
		s.Wait (3f);
		Assert.False (s.controller.BombMessage.gameObject.activeSelf);
		s.Touch ("chair");
		s.Wait (frame);
		Assert.False (s.controller.BombMessage.gameObject.activeSelf);
	}

	[Fact]
	public void GirlLiftsTheHeroShowsThePlaneAndCompletesTheLevel ()
	{
		LevelScene s = Play ();
		s.health.lifecount = 100f;
		GameObject dummy = s.controller.secondplayerdummy;
		s.Touch ("holdgirl");
		s.Wait (frame);
		Assert.True (HeroController.isGirlHold);
		Assert.Equal (10f, s.hero.transform.position.y);
		Assert.True (s.controller.plane.activeSelf);
		Assert.True (dummy == null);
		s.Wait (2.6f);
		Assert.True (s.dialogs.successdialog.activeSelf);
	}

	// A spawner on its own, with three points and a template that does not move.
	static List<Vector3> Spawns<T> (string pointTag, Vector3 player, int count, bool random = false) where T : MonoBehaviour, new()
	{
		Engine.Clear ();
		foreach (Vector3 p in new [] { p0, p1, p2 })
			LevelScene.Make ("point", pointTag, p);
		GameObject template = LevelScene.Make ("spawned");
		template.prefab = true;
		dynamic spawner = LevelScene.Make ("spawner").AddComponent<T> ();
		spawner.Player = LevelScene.Make ("player", pos: player);
		spawner.enemies = new [] { template };
		spawner.eneCount = count;
		spawner.startWait = 1;
		spawner.spawnWait = 0.5f;
		spawner.randomSpawnPositions = random;
		Until (() => false, 0.9f);
		Assert.Empty (Named ("spawned(Clone)"));
		Until (() => false, count * 0.5f + 0.5f);
		return Named ("spawned(Clone)").Select (g => g.transform.position).ToList ();
	}

	[Fact]
	public void SpawnersSendEneCountEnemiesToTheirPointsInTurnAfterStartWait ()
	{
		Vector3 far = new Vector3 (0, 0, -50);
		Assert.Equal (new [] { p0, p1, p2, p0 }, Spawns<EnemySpawner2> ("Police spawn position", far, 4));
		Assert.Equal (new [] { p0, p1, p2, p0 }, Spawns<EnemySpawner3> ("Police spawn position", far, 4));
		Assert.Equal (new [] { p0, p1, p2, p0 }, Spawns<EnemySpawner5> ("Gun spawn position", far, 4));
		Assert.Equal (new [] { p0, p1, p2, p0 }, Spawns<EnemySpawner1> ("Police spawn position", far, 4));
	}

	[Fact]
	public void APointTooNearThePlayerGivesWayToItsNeighbour ()
	{
		Assert.Equal (new [] { p1, p1, p2 }, Spawns<EnemySpawner2> ("Police spawn position", new Vector3 (18, 0, 0), 3));
		Assert.Equal (new [] { p0, p1, p1 }, Spawns<EnemySpawner5> ("Gun spawn position", new Vector3 (-18, 0, 0), 3));
		Assert.Equal (new [] { p0, p1, p2 }, Spawns<EnemySpawner3> ("Police spawn position", new Vector3 (18, 0, 0), 3));
		Assert.Equal (new [] { p1, p1, p2 }, Spawns<EnemySpawner3> ("Police spawn position", new Vector3 (19.5f, 0, 0), 3));
	}

	[Fact]
	public void ReSpawnEnemiesStartsANewRunAtRandomPoints ()
	{
		Assert.Empty (Spawns<EnemySpawner2> ("Police spawn position", new Vector3 (0, 0, -50), 0));
		EnemySpawner2 spawner = Named ("spawner").Single ().GetComponent<EnemySpawner2> ();
		spawner.randomSpawnPositions = true;
		spawner.reSpawnEnemies (3);
		Until (() => false, 0.9f);
		Assert.Empty (Named ("spawned(Clone)"));
		Until (() => false, 2f);
		Assert.Equal (3, Named ("spawned(Clone)").Length);
		Assert.All (Named ("spawned(Clone)"), g => Assert.Contains (g.transform.position, new [] { p0, p1, p2 }));
		Assert.Contains (p2, Spawns<EnemySpawner5> ("Gun spawn position", new Vector3 (0, 0, -50), 60, true));
	}

	[Fact]
	public void EnemyCastsAndDrawsItsRayFromRaycubeEachFrame ()
	{
		Engine.Clear ();
		GameObject cube = LevelScene.Make ("raycube", pos: new Vector3 (1, 1, 1));
		cube.transform.LookAt (new Vector3 (2, 1, 1));
		LevelScene.Make ("enemy").AddComponent<EnemyAttackController> ().raycube = cube;
		Engine.Step (frame);
		Assert.Equal (cube.transform.position, Debug.lastRay.origin);
		Assert.Equal (new Vector3 (1.5f, 0, 0), Debug.lastRay.direction);
		cube.transform.position = new Vector3 (3, 1, 1);
		Engine.Step (frame);
		Assert.Equal (cube.transform.position, Debug.lastRay.origin);
	}
}
