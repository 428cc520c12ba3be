using UnityEngine;

/// <summary>
/// Holds the level being played. Other scripts reach it through the static Instance, set when it
/// wakes.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance;
	public Level currentLevel;

	void Awake ()
	{
		Instance = this;
	}
}

/// <summary>
/// A level's number, its environment and the size of the wave that EnemySpawner1 sends.
/// </summary>
[System.Serializable]
public class Level
{
	public int levelNumber;
	public int gameEnvirement;
	public int benemycount;
}
