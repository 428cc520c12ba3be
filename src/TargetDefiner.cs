using UnityEngine;

/// <summary>
/// On the eye lasers. While enabled, it aims both beams, the LineRenderers of its first two
/// children, from the eyes at the nearest enemy.
/// </summary>
public class TargetDefiner : MonoBehaviour
{
	void Update ()
	{
		GameObject target = null;
		foreach (string tag in new string[] { "Enemy", "BEnemy" }) {
			foreach (GameObject e in GameObject.FindGameObjectsWithTag (tag)) {
				if (target == null || Vector3.Distance (e.transform.position, transform.position) < Vector3.Distance (target.transform.position, transform.position)) {
					target = e;
				}
			}
		}
		if (target == null) {
			return;
		}
		for (int i = 0; i < 2; i++) {
			Transform eye = transform.GetChild (i);
			eye.GetComponent<LineRenderer> ().SetPosition (0, eye.position);
			eye.GetComponent<LineRenderer> ().SetPosition (1, target.transform.position);
		}
	}
}
