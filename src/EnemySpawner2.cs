/*
 * Spawns enemy prefabs one at a time at tagged spawn points from a coroutine, moving to a
 * neighbouring point when the chosen one is within 10 units of the player. Awake gathers the
 * points and a parent object before Start or reSpawnEnemies launches SpawnWaves, which counts
 * eneCount down to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawner2 : MonoBehaviour {

	public GameObject Player;

	public GameObject[] enemies;
	public int startEnemyCount;
	public float spawnWait;
	public int waveWait;
	public int startWait;
	public int extraEnemiesPerWave;
	public bool randomSpawnPositions;

	/// <summary>
	/// Enemies still to spawn; each loop pass spawns one and subtracts one.
	/// </summary>
	public int eneCount;

	GameObject enemyParent;
	GameObject[] spawnObjects;
	int currentSpawnPosition;

	void Awake()
	{
		enemyParent = new GameObject("Enemies");
		// The array's order sets the sequential spawn order.
		spawnObjects = GameObject.FindGameObjectsWithTag("Police spawn position");
	}

	void Start () {

		currentSpawnPosition = 0;
		StartCoroutine(SpawnWaves());

	}

	IEnumerator SpawnWaves()
	{
		yield return new WaitForSeconds(startWait);

		while(eneCount > 0)
		{

			int random = Random.Range(0, enemies.Length);

			// A null Player also takes the fallback branch.
			if (Player != null && Vector3.Distance (spawnObjects [currentSpawnPosition].transform.position, Player.transform.position) > 10) {
				
				GameObject enemy = Instantiate (enemies [random], spawnObjects [currentSpawnPosition].transform.position, spawnObjects [currentSpawnPosition].transform.rotation);
				enemy.transform.parent = enemyParent.transform;
				
			} else {
				
				// The neighbour is the next point, or the previous one at the last index. With 4
				// points, index 3 falls back to 2; a lone point is its own neighbour.
				if (currentSpawnPosition != (spawnObjects.Length - 1)) {
					
					GameObject e = Instantiate (enemies [random], spawnObjects [currentSpawnPosition + 1].transform.position, spawnObjects [currentSpawnPosition + 1].transform.rotation);
					e.transform.parent = enemyParent.transform;
					
				} else {
					
					GameObject e = Instantiate (enemies [random], spawnObjects [Mathf.Max (0, currentSpawnPosition - 1)].transform.position, spawnObjects [Mathf.Max (0, currentSpawnPosition - 1)].transform.rotation);
					e.transform.parent = enemyParent.transform;
					
				}
			}

			if(randomSpawnPositions)
			{
				// Picked before the wait, so it applies to the next pass.
				currentSpawnPosition = Random.Range(0, spawnObjects.Length);
			}

			yield return new WaitForSeconds(spawnWait);

			if(!randomSpawnPositions)
			{
				// Sequential mode cycles 0, 1, ... Length-1, then 0.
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

			// One pass lasts spawnWait plus waveWait seconds, e.g. 1.5 + 2 gives an enemy every
			// 3.5 seconds.
			yield return new WaitForSeconds(waveWait);
		}

	}

	public void reSpawnEnemies(int count)
	{
		// Earlier coroutines are not stopped, so any still running shares this eneCount.
		eneCount = count;
		StartCoroutine (SpawnWaves());
	}

}
