// Stand-in for the Unity engine (navigation) and for LocalNavMeshBuilder, the nav area component that
// LevelGenerator adds: only the members that the scripts in src/ call.
using UnityEngine;

public class LocalNavMeshBuilder : MonoBehaviour
{
    /// <summary>The walkable box, centred on this transform.</summary>
    public Vector3 m_Size = new Vector3(80, 20, 80);
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            return false;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public Vector3 destination;
        public float remainingDistance { get { return 0; } }
        public bool isOnNavMesh { get { return false; } }

        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return false; }
    }
}
