// Stand-in for the Unity engine (navigation) and for LocalNavMeshBuilder, the nav area component that
// LevelGenerator adds: only the members that the scripts in src/ call. The walkable ground is the box of
// each LocalNavMeshBuilder; agents walk straight on the flat, keeping their height.
using System.Collections.Generic;
using UnityEngine;

public class LocalNavMeshBuilder : MonoBehaviour
{
    /// <summary>The walkable box, centred on this transform.</summary>
    public Vector3 m_Size = new Vector3(80, 20, 80);

    internal bool Holds(Vector3 point)
    {
        Vector3 d = point - transform.position;
        return Mathf.Abs(d.x) <= m_Size.x / 2 && Mathf.Abs(d.y) <= m_Size.y / 2 && Mathf.Abs(d.z) <= m_Size.z / 2;
    }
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

        static List<LocalNavMeshBuilder> Areas()
        {
            List<LocalNavMeshBuilder> areas = new List<LocalNavMeshBuilder>();
            foreach (GameObject go in Host.objects)
            {
                LocalNavMeshBuilder area = go.GetComponent<LocalNavMeshBuilder>();
                if (area != null && area.enabled && go.live) areas.Add(area);
            }
            return areas;
        }

        internal static bool OnNavMesh(Vector3 point) { return Areas().Exists(a => a.Holds(point)); }

        /// <summary>Complete when one box holds both ends, partial when a box holds only the start,
        /// invalid when none does.</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathInvalid;
            foreach (LocalNavMeshBuilder area in Areas())
            {
                if (!area.Holds(sourcePosition)) continue;
                path.status = area.Holds(targetPosition) ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathPartial;
                if (path.status == NavMeshPathStatus.PathComplete) break;
            }
            return path.status != NavMeshPathStatus.PathInvalid;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        Vector3 m_Destination;
        bool hasDestination, halted;

        public Vector3 destination
        {
            get { return m_Destination; }
            set
            {
                m_Destination = value;
                hasDestination = true;
                halted = false;
            }
        }

        /// <summary>The way to the destination on the flat.</summary>
        Vector3 Way()
        {
            Vector3 way = m_Destination - transform.position;
            way.y = 0;
            return way;
        }

        /// <summary>The straight distance to the destination on the flat; 0 before one is set.</summary>
        public float remainingDistance
        {
            get
            {
                if (!hasDestination) return 0;
                float d = Way().magnitude;
                return halted ? Mathf.Min(d, stoppingDistance) : d;
            }
        }

        public bool isOnNavMesh { get { return NavMesh.OnNavMesh(transform.position); } }

        public void Stop() { isStopped = true; }
        public void Resume() { isStopped = false; }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path);
        }

        /// <summary>Walks straight toward the destination on the flat at its own height, facing where
        /// it walks, and halts stoppingDistance short of it.</summary>
        internal override void EngineUpdate()
        {
            if (!enabled || isStopped || !hasDestination || !isOnNavMesh) return;
            Vector3 way = Way();
            float left = way.magnitude - stoppingDistance, step = speed * Time.deltaTime;
            halted = left <= step;
            if (left > 0) transform.position += way.normalized * Mathf.Min(left, step);
            if (left > 0 && way.magnitude > 1e-3f) transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
