/*
 * Drives a deer's animation and movement in one of four modes chosen by deerType. Start fires the
 * opening animator trigger and, for patrol and runner deer, takes the first waypoint as the
 * target. Update then runs that mode's per-frame logic, but only while the game is unpaused and
 * the deer is alive. Patrol deer loop through the waypoints and eat for a while at each one.
 * Runners wait for the shared isFired flag and then circle the waypoints at triple speed. Laydown
 * deer lie down after a random delay, and eating deer wait for the shared rock-hit flag.
 */
using UnityEngine;
using System.Collections;

public class DeerBehaviour : MonoBehaviour
{
    public enum DeerType
    {
        patrol = 0,
        laydown,
        eatingmaniac,
        runner
    }

    private Animator animator;
    private bool fired = false;
    private bool isAlive = true;
    private bool idlePeriod = false;
    private bool isBodyShot;
    private bool isHeadShot;
    private bool isNeckShot;
    private Vector3 targetPos = Vector3.zero;
    private int currentWaypointIndex = 0;
    public Transform[] waypoints;
    public float speed = 10;
    public DeerType deerType;

    // Use this for initialization
    void Start()
    {
        // Detaching from any parent means later world-space movement is not carried along by a
        // parent transform.
        transform.parent = null;
        animator = GetComponent<Animator>();
        switch (deerType)
        {
            case DeerType.patrol:
                animator.SetTrigger("WalkingFlag");
                // Patrol and runner deer need at least one waypoint, because an empty array throws
                // here.
                targetPos = waypoints[currentWaypointIndex].position;
                break;
            case DeerType.laydown:
                // Each deer gets its own playback rate between 0.7 and 1.0, so groups don't
                // animate in lockstep.
                animator.speed = Random.Range(0.7f, 1.0f);
                animator.SetTrigger("EatingFlag");
                break;
            case DeerType.eatingmaniac:
                animator.speed = Random.Range(0.7f, 1.0f);
                animator.SetTrigger("EatingFlag");
                break;
            case DeerType.runner:
                animator.SetTrigger("EatingFlag");
                targetPos = waypoints[currentWaypointIndex].position;
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Pausing or dying freezes everything below, including the right-click check.
        if (GlobalInfo.MainGameInfo.pauseFlag || !isAlive)
        {
            return;
        }

        if (Input.GetMouseButtonDown(1))
        {
            // The right mouse button sets a shared flag that every eatingmaniac deer reads.
            GlobalInfo.MainGameInfo.hitRockFlag = true;
        }

        switch (deerType)
        {
            case DeerType.patrol:
                // The target's height is replaced with the deer's own y, so turning stays level
                // and arrival distance ignores height differences.
                Vector3 targetPosFixed = new Vector3(targetPos.x, transform.position.y, targetPos.z);

                // The Slerp fraction is deltaTime times speed: with speed 10 at 60 fps, the deer
                // turns about 0.17 of the remaining angle each frame.
                transform.rotation = Quaternion.Slerp(transform.rotation,
                    Quaternion.LookRotation(targetPosFixed - transform.position), Time.deltaTime * speed);

                if (!idlePeriod)
                {
                    transform.Translate(Time.deltaTime * this.transform.forward * speed, Space.World);
                }
                // Coming within 5 units counts as arrival. While idlePeriod is set, the deer stops
                // moving and this block returns early, so IdleAction starts only once.
                if (Vector3.Distance(transform.position, targetPosFixed) < 5.0f)
                {
                    if (idlePeriod) return;

                    idlePeriod = true;
                    // The index wraps around: with 3 waypoints it goes 0, 1, 2, 0.
                    currentWaypointIndex++;
                    if (currentWaypointIndex >= waypoints.Length)
                    {
                        currentWaypointIndex = 0;
                    }

                    targetPos = waypoints[currentWaypointIndex].position;
                    StartCoroutine(IdleAction());
                }
                break;
            case DeerType.laydown:
                // Here idlePeriod only stops Laydown from being started again, and it is never
                // cleared.
                if(idlePeriod) return;
                idlePeriod = true;
                StartCoroutine(Laydown());
                break;
            case DeerType.eatingmaniac:
                if(GlobalInfo.MainGameInfo.hitRockFlag)
                {
                    // This runs once, the first frame the flag is seen, so RunFlag is not
                    // retriggered each frame.
                    if (!idlePeriod)
                    {
                        this.gameObject.GetComponent<hoMove>().enabled = true;
                        animator.SetTrigger("RunFlag");
                    }
                    idlePeriod = true;
                }
                break;
            case DeerType.runner:
                if (GlobalInfo.MainGameInfo.isFired)
                {
                    // The fired flag keeps RunFlag to a single trigger while isFired stays true.
                    if (!fired)
                    {
                        fired = true;
                        animator.SetTrigger("RunFlag");

                    }

                    Vector3 targetPosFixed_2 = new Vector3(targetPos.x, transform.position.y, targetPos.z);

                    transform.rotation = Quaternion.Slerp(transform.rotation,
                        Quaternion.LookRotation(targetPosFixed_2 - transform.position), Time.deltaTime * speed);

                    // Runners move at three times the base speed and never idle, so they keep
                    // cycling the waypoints.
                    transform.Translate(Time.deltaTime * this.transform.forward * speed * 3.0f, Space.World);

                    if (Vector3.Distance(transform.position, targetPosFixed_2) < 5.0f)
                    {
                        currentWaypointIndex++;
                        if (currentWaypointIndex >= waypoints.Length)
                        {
                            currentWaypointIndex = 0;
                        }

                        targetPos = waypoints[currentWaypointIndex].position;
                    }



                }
                break;
            default:
                break;
        }


    }

    IEnumerator IdleAction()
    {
        animator.SetTrigger("EatingFlag");
        // The next waypoint was already chosen in Update, so clearing idlePeriod after 7–15
        // seconds resumes walking toward it.
        yield return new WaitForSeconds(Random.Range(7.0f, 15.0f));
        animator.SetTrigger("WalkingFlag");
        idlePeriod = false;
    }

    /// <summary>
    /// A dead deer ignores further hits. The 1.5-second Destroy delay leaves time for the death
    /// animation.
    /// </summary>
    public void OnDamageBody(float damage)
    {
        if (!isAlive)
        {
            return;
        }
        GlobalInfo.MainGameInfo.missedObjective = true;
        isAlive = false;
        animator.SetTrigger("DeathFlag");
        Destroy(gameObject, 1.5f);
    }

    public void OnArrived()
    {
        animator.SetTrigger("HitRockFlag");

    }

    public void OnDamageHead(float damage)
    {
        if (!isAlive)
        {
            return;
        }
        isAlive = false;
        GlobalInfo.MainGameInfo.missedObjective = true;
        animator.SetTrigger("DeathFlag");
        Destroy(gameObject, 1.5f);
    }


    /// <summary>
    /// Laydown has no loop or reset, so the deer lies down once and stays down.
    /// </summary>
    IEnumerator Laydown()
    {
        yield return new WaitForSeconds(Random.Range(7.0f, 15.0f));
        animator.SetTrigger("LaydownFlag");
    }
}
