/*
 * Spawns enemies from the enemies array at points tagged "Gun spawn position" on a timed
 * coroutine, one enemy per loop pass, until eneCount is used up. Points within 10 units of the
 * player give way to a neighbouring point. Awake fills the point list and parent object that
 * SpawnWaves relies on; Start and reSpawnEnemies each launch it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawner5 : MonoBehaviour {

	public GameObject Player;

	public GameObject[] enemies;
	public int startEnemyCount;
	public float spawnWait;
	public int waveWait;
	public int startWait;
	public int extraEnemiesPerWave;
	public bool randomSpawnPositions;

	/// <summary>
	/// Spawns left to make; set in the Inspector or by reSpawnEnemies.
	/// </summary>
	public int eneCount;

	GameObject enemyParent;
	GameObject[] spawnObjects;
	int currentSpawnPosition;

	void Awake()
	{
		enemyParent = new GameObject("Enemies");
		spawnObjects = GameObject.FindGameObjectsWithTag("Gun spawn position");
	}

	void Start () {

		currentSpawnPosition = 0;
		StartCoroutine(SpawnWaves());

	}

	IEnumerator SpawnWaves()
	{
		// The start delay runs on every launch, including respawns.
		yield return new WaitForSeconds(startWait);

		while(eneCount > 0)
		{

			int random = Random.Range(0, enemies.Length);

			// Distance is in world units; a missing Player sends spawning to the fallback point.
			if (Player != null && Vector3.Distance (spawnObjects [currentSpawnPosition].transform.position, Player.transform.position) > 10) {
				
				GameObject enemy = Instantiate (enemies [random], spawnObjects [currentSpawnPosition].transform.position, spawnObjects [currentSpawnPosition].transform.rotation);
				enemy.transform.parent = enemyParent.transform;
				
			} else {
				
				// The neighbour is index+1, or index-1 when at the last point. With 5 points,
				// index 4 uses 3; with 1 point, index 0 uses 0.
				if (currentSpawnPosition != (spawnObjects.Length - 1)) {
					
					GameObject e = Instantiate (enemies [random], spawnObjects [currentSpawnPosition + 1].transform.position, spawnObjects [currentSpawnPosition + 1].transform.rotation);
					e.transform.parent = enemyParent.transform;
					
				} else {
					
					GameObject e = Instantiate (enemies [random], spawnObjects [Mathf.Max (0, currentSpawnPosition - 1)].transform.position, spawnObjects [Mathf.Max (0, currentSpawnPosition - 1)].transform.rotation);
					e.transform.parent = enemyParent.transform;
					
				}
			}

			// In random mode the same point can be picked twice in a row.
			if(randomSpawnPositions)
			{
				currentSpawnPosition = Random.Range(0, spawnObjects.Length);
			}

			yield return new WaitForSeconds(spawnWait);

			if(!randomSpawnPositions)
			{
				// With 5 points the sequence runs 0, 1, 2, 3, 4, 0.
				if(currentSpawnPosition != (spawnObjects.Length - 1))
				{
					currentSpawnPosition++;
				}
				else
				{
					currentSpawnPosition = 0;
				}
			}

			eneCount--;

			yield return new WaitForSeconds(waveWait);
		}

	}

	/// <summary>
	/// Resets the countdown and starts a fresh run without stopping one already active.
	/// </summary>
	public void reSpawnEnemies(int count)
	{
		eneCount = count;
		StartCoroutine (SpawnWaves());
	}

}
