// Plain stand-in for the engine (UnityEngine.AI): a NavMeshAgent that walks its transform straight toward the destination.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        [NonSerialized] Vector3 m_Destination;
        [NonSerialized] bool m_HasPath;
        [NonSerialized] Vector3 m_Velocity;

        public Vector3 velocity => m_Velocity;
        public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }


        // Called by the frame loop after Update: a straight step of speed * deltaTime, turning to face it.
        internal void Step()
        {
            m_Velocity = Vector3.zero;
            if (!enabled || !m_HasPath || isStopped) return;
            Vector3 pos = transform.position;
            float left = Vector3.Distance(pos, m_Destination) - stoppingDistance;
            if (left <= 0f) return;
            Vector3 next = Vector3.MoveTowards(pos, m_Destination, Math.Min(speed * Time.deltaTime, left));
            m_Velocity = (next - pos) / Time.deltaTime;
            transform.position = next;
            Vector3 flat = new Vector3(m_Velocity.x, 0f, m_Velocity.z);
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
