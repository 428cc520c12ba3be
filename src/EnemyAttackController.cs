/*
 * Each frame casts a ray forward from the raycube object, offset by frontoffSets, and draws it in
 * red in the Scene view.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyAttackController : MonoBehaviour {

	private RaycastHit hit;
	private Vector3 frontoffSets;
	private Ray ray;
	public GameObject raycube;
	private static float distanceplayer;
	void Start () {
	}

	void Update()
	{
		// TransformDirection ignores scale, so this vector is 1.5 units long and the drawn ray
		// matches the cast distance.
		Vector3 forward = raycube.transform.TransformDirection(Vector3.forward * 1.5f);
		Debug.DrawRay(raycube.transform.position + frontoffSets, forward, Color.red);

		if (Physics.Raycast(raycube.transform.position + frontoffSets, forward, out hit, 1.5f))
		{
			
		}
	}
}
