using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The player: its root stands on the tower's axis and turns about it, its body child stands at
/// the tower's radius, so the root's height is the player's height.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;

    public Transform body;
    // Where the next run or respawn starts: a marker moved by the level and by checkpoints.
    public Transform StartingPlatform;
    public LayerMask platformLayers;
    public float turnSpeed = 120f;
    public float jumpSpeed = 120f;
    public float gravity = 400f;

    [HideInInspector]
    public float hAxis;
    [HideInInspector]
    public float playTime;

    private float angle;
    private float verticalSpeed;
    private bool grounded;
    private bool isDead;
    private float bestHeight;
    private GenericPlatform standingOn;

    void Awake()
    {
        instance = this;
        NotificationCenter.AddListener(HandlePlayerJump, NotificationType.PlayerJump);
        NotificationCenter.AddListener(HandlePlayerDead, NotificationType.PlayerDead);
        NotificationCenter.AddListener(HandleSaveCheckpoint, NotificationType.SaveCheckpoint);
    }

    void OnDestroy()
    {
        NotificationCenter.RemoveListener(HandlePlayerJump, NotificationType.PlayerJump);
        NotificationCenter.RemoveListener(HandlePlayerDead, NotificationType.PlayerDead);
        NotificationCenter.RemoveListener(HandleSaveCheckpoint, NotificationType.SaveCheckpoint);
    }

    public void ToggleVisibility(bool visible)
    {
        body.renderer.enabled = visible;
        body.collider.enabled = visible;
    }

    public void SetInitialPlayerPosition()
    {
        angle = StartingPlatform.eulerAngles.y;
        transform.rotation = Quaternion.Euler(0, angle, 0);
        transform.position = new Vector3(0, StartingPlatform.position.y, 0);
        bestHeight = transform.position.y;
        verticalSpeed = 0;
        hAxis = 0;
        grounded = true;
        isDead = false;
        standingOn = null;
    }

    public void AnimatePlayerEntrance()
    {
        ToggleVisibility(true);
        body.localScale = Vector3.zero;
        HOTween.To(body, 0.5f, new TweenParms().Prop("localScale", Vector3.one, false).Ease(EaseType.EaseOutBack).OnComplete(() =>
        {
            NotificationCenter.Post(NotificationType.ReadyToPlay);
            PlayMakerFSM.BroadcastEvent("ReadyToPlay");
        }));
    }

    public void Jump(float speed)
    {
        verticalSpeed = speed;
        grounded = false;
        standingOn = null;
    }

    public void UpdateControls()
    {
        if (isDead)
            return;

        float dt = Time.deltaTime;
        // Turning right moves the body, which faces the camera from the tower's side, to the right.
        angle -= hAxis * turnSpeed * dt;
        transform.rotation = Quaternion.Euler(0, angle, 0);

        verticalSpeed -= gravity * dt;
        float drop = verticalSpeed * dt;
        RaycastHit hit;
        // The ray starts a little above the feet, so a platform risen to them still counts.
        if (verticalSpeed <= 0 && Physics.Raycast(body.position + Vector3.up, Vector3.down, out hit, 1 - drop + (grounded ? 1 : 0), platformLayers))
        {
            transform.position = new Vector3(0, hit.point.y, 0);
            verticalSpeed = 0;
            grounded = true;
            GenericPlatform platform = hit.collider.GetComponentInParent<GenericPlatform>();
            if (platform != standingOn)
            {
                standingOn = platform;
                if (platform != null)
                {
                    platform.OnPlayerEnter();
                }
            }
        }
        else
        {
            transform.position += new Vector3(0, drop, 0);
            grounded = false;
            standingOn = null;
        }

        // Metres climbed above the best height so far are scored.
        int gained = Mathf.FloorToInt(transform.position.y) - Mathf.FloorToInt(bestHeight);
        if (gained > 0)
        {
            bestHeight = transform.position.y;
            ScoreController.Instance.Score += gained;
        }
    }

    void HandlePlayerJump(Notification note)
    {
        if (grounded && !isDead)
        {
            Jump(jumpSpeed);
        }
    }

    // Once a life: the singularity and every hazard may report the same death.
    void HandlePlayerDead(Notification note)
    {
        if (isDead)
            return;
        isDead = true;
        LifeController.Instance.Lives--;
        PlayMakerFSM.BroadcastEvent("PlayerDied");
    }

    void HandleSaveCheckpoint(Notification note)
    {
        if (standingOn != null)
        {
            StartingPlatform.position = standingOn.transform.position;
            StartingPlatform.rotation = standingOn.transform.rotation;
        }
    }
}
