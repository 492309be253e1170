// Stand-in for the Unity engine (not rebuilt, not available here): navigation. The walkable
// surface is the floor plane y = 0 with no obstacles; an agent walks straight to its destination.
using UnityEngine;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The floor point under or over the position, if the floor is within maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Mathf.Abs(sourcePosition.y) <= maxDistance;
        }

        /// <summary>No obstacle stands on the floor: the line is always clear.</summary>
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            SamplePosition(targetPosition, out hit, float.MaxValue, areaMask);
            return false;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, acceleration = 8f, angularSpeed = 120f, stoppingDistance;
        public Vector3 destination { get; private set; }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        public bool pathPending => false;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;
        public NavMeshPath path => new NavMeshPath { corners = hasPath ? new[] { transform.position, destination } : new Vector3[0] };

        /// <summary>Heads for the nearest floor point; one within stoppingDistance (and a centimetre) needs no path.</summary>
        public bool SetDestination(Vector3 target)
        {
            NavMesh.SamplePosition(target, out var hit, float.MaxValue, NavMesh.AllAreas);
            destination = hit.position;
            hasPath = Vector3.Distance(transform.position, destination) > stoppingDistance + 0.01f;
            if (!hasPath) velocity = Vector3.zero;
            return true;
        }

        internal void Step()
        {
            if (!hasPath) return;
            var to = destination - transform.position;
            float left = to.magnitude - stoppingDistance, step = speed * Time.deltaTime;
            var direction = to.normalized;
            transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
            transform.position += direction * System.Math.Min(step, left);
            velocity = direction * speed;
            if (step >= left)
            {
                hasPath = false;
                velocity = Vector3.zero;
            }
        }

        public override string ToString() => $"destination {destination} path {hasPath} velocity {velocity} speed {speed}";
    }
}
