// Replacement for hoMove, the path follower of an asset-store waypoint kit that can't be had here.
using UnityEngine;

/// <summary>While enabled, moves its object along the waypoints; at the last one it stops and sends
/// OnArrived.</summary>
public class hoMove : MonoBehaviour
{
    public Transform[] waypoints;
    public float speed = 5;
    int currentPoint;

    void Update()
    {
        Vector3 target = waypoints[currentPoint].position;
        transform.MoveTowards(target, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target) > 0.001f || ++currentPoint < waypoints.Length)
            return;
        enabled = false;
        SendMessage("OnArrived", SendMessageOptions.DontRequireReceiver);
    }

    public void Stop()
    {
        enabled = false;
    }
}
