// Stand-in for the Unity engine's NavMeshAgent: with no navigation mesh, the agent drives straight to its destination
// at its speed, turning toward it, and stops within its stopping distance; it keeps its height, as on its surface.
using System.Linq;

namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float stoppingDistance;
		public bool updateRotation = true;
		bool hasPath;

		public Vector3 destination { get; private set; }
		public Vector3 velocity { get; private set; }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		public bool isStopped { get; set; }

		internal static void StepAll(float dt)
		{
			foreach (var agent in Object.FindObjectsOfType<NavMeshAgent>().Where(a => a.enabled).ToList()) agent.Step(dt);
		}

		void Step(float dt)
		{
			if (!hasPath || isStopped) { velocity = Vector3.zero; return; }
			var offset = destination - transform.position;
			offset.y = 0f;
			float distance = offset.magnitude;
			if (distance <= Mathf.Max(stoppingDistance, 1e-3f)) { hasPath = false; velocity = Vector3.zero; return; }
			var direction = offset / distance;
			float step = Mathf.Min(speed * dt, distance);
			transform.position += direction * step;
			velocity = dt > 0f ? direction * (step / dt) : Vector3.zero;
			var flat = new Vector3(direction.x, 0f, direction.z);
			if (updateRotation && flat.sqrMagnitude > 1e-6f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
		}
	}

	/// <summary>The player of the engine's legacy networking; the game only keeps one as a field.</summary>
	public struct NetworkPlayer { }

	/// <summary>The engine's legacy networking: only its message-queue switch.</summary>
	public static class Network
	{
		public static bool isMessageQueueRunning { get; set; } = true;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }
}
