// Stand-in for UnityEngine.AI (NavMeshAgent, NavMeshObstacle): there is no navigation mesh; an agent goes straight toward its destination.
namespace UnityEngine.AI {
	public sealed class NavMeshAgent : Behaviour {
		const float arrived = 1e-4f;
		Vector3 m_Destination;
		bool hasPath;

		public float speed { get; set; } = 3.5f;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;

		// The agent's own position while it has nowhere to go.
		internal Vector3 destination {
			get { return hasPath ? m_Destination : transform.position; }
			set { SetDestination(value); }
		}

		public bool SetDestination(Vector3 target) {
			m_Destination = target;
			hasPath = true;
			return true;
		}

		public void ResetPath() { hasPath = false; }

		public float remainingDistance {
			get { return hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
		}

		// Toward the destination at full speed; zero once there or without a destination.
		public Vector3 desiredVelocity {
			get {
				if (!hasPath) return Vector3.zero;
				Vector3 to = m_Destination - transform.position;
				float distance = to.magnitude;
				return distance <= arrived ? Vector3.zero : to / distance * speed;
			}
		}

		// Moves straight toward the destination and turns about the vertical axis to face the way it goes.
		void Update() {
			if (!hasPath) return;
			Vector3 position = transform.position;
			Vector3 to = m_Destination - position;
			if (to.magnitude <= arrived) return;
			if (updateRotation) {
				Vector3 flat = new Vector3(to.x, 0f, to.z);
				if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
			}
			if (updatePosition) transform.position = Vector3.MoveTowards(position, m_Destination, speed * Time.deltaTime);
		}
	}

	public sealed class NavMeshObstacle : Behaviour {
		public bool carving { get; set; }
	}
}
