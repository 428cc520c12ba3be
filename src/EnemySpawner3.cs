/*
 * Runs a coroutine that spawns random enemy prefabs at points tagged "Police spawn position", one
 * per pass, until eneCount reaches zero. A point within 1 unit of the player is swapped for its
 * neighbour. Awake must set up the parent object and point list before Start or reSpawnEnemies
 * starts SpawnWaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemySpawner3 : MonoBehaviour {

	public GameObject Player;

	public GameObject[] enemies;
	public int startEnemyCount;
	public float spawnWait;
	public int waveWait;
	public int startWait;
	public int extraEnemiesPerWave;
	public bool randomSpawnPositions;

	/// <summary>
	/// Countdown of spawns left; zero or less ends the loop, or skips it entirely.
	/// </summary>
	public int eneCount;

	GameObject enemyParent;
	GameObject[] spawnObjects;
	int currentSpawnPosition;

	void Awake()
	{
		// All spawned enemies are parented to this object.
		enemyParent = new GameObject("Enemies");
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

			// Random.Range with int arguments excludes its maximum, so the index stays below
			// enemies.Length.
			int random = Random.Range(0, enemies.Length);

			// With no Player assigned, every spawn uses the fallback point.
			if (Player != null && Vector3.Distance (spawnObjects [currentSpawnPosition].transform.position, Player.transform.position) > 1) {
				
				GameObject enemy = Instantiate (enemies [random], spawnObjects [currentSpawnPosition].transform.position, spawnObjects [currentSpawnPosition].transform.rotation);
				enemy.transform.parent = enemyParent.transform;
				
			} else {
				
				// Falls back to the next point, or the previous one at the last index. With 3
				// points, index 2 uses 1; a lone point is used itself.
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
				currentSpawnPosition = Random.Range(0, spawnObjects.Length);
			}

			// Random mode picks the next point before this wait, while sequential mode advances
			// after it.
			yield return new WaitForSeconds(spawnWait);

			if(!randomSpawnPositions)
			{
				if(currentSpawnPosition != (spawnObjects.Length - 1))
				{
					currentSpawnPosition++;
				}
				else
				{
					currentSpawnPosition = 0;
				}
			}

			// Decrements once per spawned enemy.
			eneCount--;

			yield return new WaitForSeconds(waveWait);
		}

	}

	public void reSpawnEnemies(int count)
	{
		eneCount = count;
		// A second call while a run is active leaves two coroutines decrementing the same count.
		StartCoroutine (SpawnWaves());
	}

}
