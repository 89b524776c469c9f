using UnityEngine;
using GlobalInfo;

/// <summary>
/// The hunter. GameManager sends it the button messages and writes the stick into
/// MainGameInfo.scr_horSpeed and scr_verSpeed; it walks, turns, sprints, sits, jumps, zooms and shoots.
/// </summary>
public class PlayerBehaviour : MonoBehaviour
{
    public Camera playerCamera;
    public float walkSpeed = 5.0f;
    public float runSpeed = 10.0f;
    // Radians per second at full stick.
    public float turnSpeed = 2.0f;
    public float damage = 60.0f;
    public float normalView = 60.0f;
    public float zoomView = 20.0f;

    private Animator animator;
    private bool sprintFlag;
    private bool zoomFlag;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (MainGameInfo.pauseFlag)
        {
            return;
        }
        // The stick values already hold this frame's share (GameManager multiplies by deltaTime).
        transform.RotateAroundLocal(Vector3.up, MainGameInfo.scr_horSpeed * turnSpeed);
        transform.Translate(Vector3.forward * MainGameInfo.scr_verSpeed * (sprintFlag ? runSpeed : walkSpeed));
    }

    void OnShoot()
    {
        if (MainGameInfo.currentBulletCount <= 0)
        {
            return;
        }
        MainGameInfo.currentBulletCount--;
        MainGameInfo.isFired = true;

        RaycastHit hit;
        if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out hit))
        {
            // An animal's head collider is a child named "Head"; the message goes up to the animal.
            string message = hit.collider.name == "Head" ? "OnDamageHead" : "OnDamageBody";
            hit.collider.SendMessageUpwards(message, damage, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnZoom()
    {
        zoomFlag = !zoomFlag;
        playerCamera.fieldOfView = zoomFlag ? zoomView : normalView;
    }

    void OnJump()
    {
        animator.SetTrigger("JumpFlag");
    }

    void OnSitPressed()
    {
        animator.SetTrigger("SitFlag");
    }

    void OnSitReleased()
    {
        animator.SetTrigger("StandFlag");
    }

    void OnActiveSprint()
    {
        sprintFlag = true;
    }

    void OnDeactiveSprint()
    {
        sprintFlag = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Water")
        {
            MainGameInfo.waterTrigger = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name == "Water")
        {
            MainGameInfo.waterTrigger = false;
        }
    }
}
