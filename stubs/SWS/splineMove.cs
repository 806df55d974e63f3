// Stand-in for Simple Waypoint System (SWS): a path is a list of waypoint transforms, and
// splineMove walks its object through them at its speed (straight lines between the points),
// raising the prefab's event of each waypoint it reaches.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
        public Vector3[] GetPathPoints() => waypoints.Select(w => w.position).ToArray();
    }

    public class BezierPathManager : PathManager { }

    public class splineMove : MonoBehaviour
    {
        public enum LoopType { none, loop }

        public PathManager pathContainer;
        public float speed = 5;
        public int startPoint;
        public LoopType loopType;
        public bool closeLoop;
        /// <summary>events[i] is raised when the object reaches waypoint i.</summary>
        public List<UnityEvent> events = new List<UnityEvent>();

        Vector3[] points;
        int next, runs;
        bool moving, paused;
        float resumeAt;

        /// <summary>Places the object on the start waypoint and sets off along the path.</summary>
        public void StartMove()
        {
            if (pathContainer == null) return;
            points = pathContainer.GetPathPoints();
            if (points.Length == 0) return;
            next = Mathf.Clamp(startPoint, 0, points.Length - 1);
            transform.position = points[next];
            moving = true;
            paused = false;
            runs++;
        }

        public void Stop() { moving = false; paused = false; }

        /// <summary>Holds the object for the given seconds, or until the path restarts when 0.</summary>
        public void Pause(float seconds = 0)
        {
            paused = true;
            resumeAt = seconds > 0 ? Time.time + seconds : float.MaxValue;
        }

        public void ChangeSpeed(float value) => speed = value;

        void Update()
        {
            if (!moving) return;
            if (paused)
            {
                if (Time.time < resumeAt) return;
                paused = false;
            }
            transform.position = Vector3.MoveTowards(transform.position, points[next], speed * Time.deltaTime);
            if (transform.position != points[next]) return;
            int reached = next, run = runs;
            if (reached < events.Count && events[reached] != null) events[reached].Invoke();
            if (run != runs || !moving || ++next < points.Length) return;
            next = 0;
            if (loopType == LoopType.none) moving = false;
            else if (!closeLoop) transform.position = points[0];
        }
    }
}
