// Stand-in for Unity's NavMeshAgent: no navigation mesh; each frame it moves its transform straight toward its
// destination at its speed (stopping at stoppingDistance) and turns toward it at its angular speed.
namespace UnityEngine.AI
{
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2,
        GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        private Vector3 m_Destination;
        // With no path (reset, reached or the agent re-enabled) the destination is where the agent stands, as in Unity.
        public Vector3 destination => hasPath ? m_Destination : transform.position;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }

        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public NavMeshPath path
        {
            get
            {
                var p = new NavMeshPath();
                if (hasPath) p.corners = new[] { transform.position, destination };
                return p;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            // Always returns true and sets hasPath at once, whereas Unity's SetDestination returns
            // false when the destination cannot be requested.
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        private void OnDisable() => ResetPath();

        private void Update()
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped || !updatePosition) return;
            Vector3 position = transform.position;
            Vector3 toTarget = destination - position;
            float distance = toTarget.magnitude;
            // The agent moves at full speed from the first frame, and acceleration, radius and
            // obstacle avoidance play no part, unlike Unity's agent.
            float step = Mathf.Min(speed * Time.deltaTime, Mathf.Max(distance - stoppingDistance, 0f));
            if (step > 0f)
            {
                Vector3 move = toTarget / distance * step;
                transform.position = position + move;
                if (Time.deltaTime > 0f) velocity = move / Time.deltaTime;
            }
            if (distance - step <= 1e-3f)
            {
                hasPath = false;
                return;
            }
            Vector3 flat = new Vector3(toTarget.x, 0f, toTarget.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
        }
    }
}
