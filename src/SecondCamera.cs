using UnityEngine;

/// <summary>
/// The second camera, tagged maincamera2. HeroController picks its view by message: f_herostart and
/// SetTar2 for the start view, f_herofly for the flying view. It keeps the camera at the hero plus
/// the view's offset, looking at the hero.
/// </summary>
public class SecondCamera : MonoBehaviour
{
	public GameObject hero;
	public Vector3 startview;
	public Vector3 flyview;
	public Vector3 view;

	void Start ()
	{
		view = startview;
	}

	void Update ()
	{
		transform.position = hero.transform.position + view;
		transform.LookAt (hero.transform.position);
	}

	void f_herostart ()
	{
		view = startview;
	}

	void f_herofly ()
	{
		view = flyview;
	}

	void SetTar2 ()
	{
		view = startview;
	}
}
