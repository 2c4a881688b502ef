// Stand-in for the waypoint mover plugin: PathManager holds a path, hoMove moves its object
// through it.
using UnityEngine;

public class PathManager : MonoBehaviour
{
    public Transform[] waypoints;
}

public class hoMove : MonoBehaviour
{
    public PathManager pathContainer;
    public float speed = 5;

    private int next = -1;

    /// <summary>
    /// Moves through the path's waypoints at speed, frame by frame, and stops at the last.
    /// </summary>
    public void StartMove()
    {
        next = 0;
    }

    void Update()
    {
        if (next < 0 || next >= pathContainer.waypoints.Length)
        {
            return;
        }
        Vector3 target = pathContainer.waypoints[next].position;
        Vector3 gap = target - transform.position;
        float step = speed * Time.deltaTime;
        if (gap.magnitude <= step)
        {
            transform.position = target;
            next++;
        }
        else
        {
            transform.position += gap.normalized * step;
        }
    }
}
