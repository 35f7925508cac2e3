// Stand-in for UnityEngine.NavMeshAgent (Unity 4, not available here): keeps the destination and agent settings; there is no nav mesh,
// so no path is walked and the agent does not move.
namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 m_Destination;
		bool m_HasPath, m_Stopped;

		public float speed { get; set; } = 3.5f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public bool autoBraking { get; set; } = true;
		public Vector3 velocity { get; set; }
		public bool hasPath { get { return m_HasPath; } }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }

		public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
		Vector3 nextPosition { get { return transform != null ? transform.position : Vector3.zero; } }
		// The path is the straight line to the destination: the next corner is the destination itself.
		public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : nextPosition; } }
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(nextPosition, m_Destination) : 0f; } }

		public bool SetDestination(Vector3 target) { m_Destination = target; m_HasPath = true; return true; }
		public void Stop() { m_Stopped = true; velocity = Vector3.zero; }
		public void Stop(bool stopUpdates) { Stop(); }
		public void Resume() { m_Stopped = false; }
	}
}
