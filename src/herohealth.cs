using UnityEngine;

/// <summary>
/// The hero's life, on the MainCamera. HeroController lowers lifecount while enemies attack, and
/// lifeEnd is set once it has run out.
/// </summary>
public class herohealth : MonoBehaviour
{
	public float lifecount;
	public static bool lifeEnd;

	void Start ()
	{
		lifeEnd = false;
	}

	void Update ()
	{
		if (lifecount <= 0) {
			lifeEnd = true;
		}
	}
}
