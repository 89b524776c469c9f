/*
 * Drives a vehicle along waypoints with a NavMeshAgent and spins its wheels while it moves. Within
 * 5 units of the last waypoint it waits 4 s and then heads for target, unless the level is already
 * won. While paused, the agent's speed is 0 and its audio is off; otherwise the speed is set to 30
 * each frame.
 */
using UnityEngine;
using System.Collections;
using GlobalInfo;

public class MilitaryVehicleBehaviour : MonoBehaviour
{
    private AudioSource audioSource;
    private bool isMoving;
    private bool lastMoving;
    public Transform[] waypoints;
    private NavMeshAgent navAgent;
    private int currentIndex;
    public Transform[] wheels;
    public Transform target;
    public float rotSpd;

    void Start()
    {
        navAgent = GetComponent<NavMeshAgent>();
        navAgent.SetDestination(waypoints[currentIndex].position);
        isMoving = true;

        if (GetComponent<AudioSource>() != null)
        {
            audioSource = GetComponent<AudioSource>();
        }

    }
    void Update()
    {
        if (MainGameInfo.pauseFlag)
        {
            if (audioSource != null)
                audioSource.enabled = false;
            navAgent.speed = 0;
        }
        else
        {
            if (audioSource != null && !audioSource.enabled)
            {
                audioSource.enabled = true;
            }
            // Overwrites any speed set on the agent on every unpaused frame.
            navAgent.speed = 30;

            if (isMoving)
            {
                foreach (Transform wheel in wheels)
                {
                    wheel.RotateAroundLocal(Vector3.right, Time.deltaTime * rotSpd);
                }
                CheckDistance();
            }
            // After the final waypoint isMoving is false, so this keeps the wheels turning on the
            // way to target.
            if (navAgent.enabled && lastMoving)
            {
                foreach (Transform wheel in wheels)
                {
                    wheel.RotateAroundLocal(Vector3.right, Time.deltaTime * rotSpd);
                }
            }
            // A win disables the agent, which also stops both wheel spins above, since each needs
            // isMoving or an enabled agent.
            if (GlobalInfo.MainGameInfo.levelCompleteFlag)
            {
                navAgent.enabled = false;
                isMoving = false;

            }


        }
    }



    void CheckDistance()
    {
        if (Vector3.Distance(transform.position, waypoints[currentIndex].position) < 5.0f)
        {
            currentIndex++;
            if (currentIndex >= waypoints.Length)
            {
                // The index stays on the last waypoint so that the SetDestination below reads a
                // valid element.
                currentIndex = waypoints.Length - 1;
                isMoving = false;
                StartCoroutine(MoveTruck());

            }
            if (navAgent.enabled)
            {
                navAgent.SetDestination(waypoints[currentIndex].position);
            }
        }
    }

    IEnumerator MoveTruck()
    {
        yield return new WaitForSeconds(4);
        if (!GlobalInfo.MainGameInfo.levelCompleteFlag)
        {
            lastMoving = true;
            navAgent.SetDestination(target.position);
        }

    }
}
