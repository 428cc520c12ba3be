// Stand-in for navMove of the waypoint-movement package (SWS), which is not to be had here: while
// enabled, it steers its object's NavMeshAgent to its current waypoint, going on to the next on
// arrival and looping.
using UnityEngine;
using UnityEngine.AI;

namespace SWS
{
	public class navMove : MonoBehaviour
	{
		public Transform[] waypoints;
		int current;

		void Update ()
		{
			NavMeshAgent agent = GetComponent<NavMeshAgent> ();
			if (Vector3.Distance (transform.position, waypoints [current].position) <= agent.stoppingDistance) {
				current = (current + 1) % waypoints.Length;
			}
			agent.SetDestination (waypoints [current].position);
		}
	}
}
