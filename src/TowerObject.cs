/*
 * Base for pooled objects placed on the tower, driving their grow-in, shrink-away and despawn from
 * the player and tower positions. Awake builds both tweens once; OnSpawn and OnDespawn add and
 * remove the clear-scene listener and reset the animation state for reuse; Update checks each
 * frame whether to play the entry or begin disintegrating.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class TowerObject : PoolObject
{
    public int poolPopulationSize = 100;
    public Renderer platformRenderer;
    protected Sequence disintegratingSequence;
    protected bool hasAnimated = false;
    public Transform innerPivot;
    public bool hasDisintegrated;
    protected Tweener enterAnimation;
    public int instanceID;
    public TowerObjectInfo towerObjectInfo;
    public int objectDifficulty;
    public Action onEnterAction;
    private Color materialColor = Color.white;

    public Color MaterialColor
    {
        get { return materialColor; }
        set { materialColor = value; }
    }

    public override void OnSpawn()
    {
        NotificationCenter.AddListener(HandleClearScene, NotificationType.ClearScene);
    }

    public override void OnDespawn()
    {
        hasAnimated = false;
        hasDisintegrated = false;
        // Both tweens are rewound rather than killed because they are built only once in Awake and
        // reused on the next spawn.
        disintegratingSequence.Pause();
        disintegratingSequence.Rewind();

        enterAnimation.Pause();
        enterAnimation.Rewind();

        NotificationCenter.RemoveListener(HandleClearScene, NotificationType.ClearScene);
    }

    public virtual void HandleClearScene(Notification note)
    {
        PoolManager.Instance.Despawn(this);
    }

    protected virtual void Awake()
    {
        disintegratingSequence = new Sequence(new SequenceParms().AutoKill(false));
        disintegratingSequence.AppendInterval(0.5f);
        disintegratingSequence.ApplyCallback(CallbackType.OnComplete, OnCompleteDisintegration);
        // Starts at zero scale so the entry tween can grow it to full size after a random 0 to 0.5
        // s delay.
        innerPivot.localScale = Vector3.zero;

        enterAnimation = HOTween.To(innerPivot.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one, false)
            .Ease(EaseType.EaseOutBounce)
            .Delay(UnityEngine.Random.Range(0, 0.5f))
            .AutoKill(false));

        enterAnimation.ApplyCallback(CallbackType.OnComplete, () =>
        {
            OnCompleteStartingTween();
            if (onEnterAction != null)
                onEnterAction();
        });

        enterAnimation.Pause();

        // Snap point children are destroyed when the object is created, so pooled instances never
        // carry them.
        PlatformSnapPoint[] snapPoints = GetComponentsInChildren<PlatformSnapPoint>();
        foreach (PlatformSnapPoint snapPoint in snapPoints)
        {
            Destroy(snapPoint.gameObject);
        }
    }

    public virtual void Disintegrate()
    {
        // The flag makes repeat calls from Update do nothing; it is cleared only in OnDespawn.
        if (!hasDisintegrated)
        {
            if (disintegratingSequence != null)
            {
                hasDisintegrated = true;
                disintegratingSequence.Play();
                enterAnimation.PlayBackwards();
            }
        }
    }

    protected void OnCompleteDisintegration()
    {
        PoolManager.Instance.Despawn(this);
    }

    protected virtual void OnCompleteStartingTween()
    {
    }

    protected virtual void Update()
    {
        // The entry animation plays once, when the tower offset has passed this object's height
        // and the angle to the player's rotation is under 90 degrees.
        if (TowerController.Instance.yOffset > transform.position.y)
        {
            if (GetAngleDiff() < 90 && !hasAnimated)
            {
                hasAnimated = true;
                if (enterAnimation != null)
                {
                    enterAnimation.PlayForward();
                }
            }
        }

        // Within 20 units of the disintegration pivot, an object under 90 degrees from the player
        // shrinks away over 0.5 s before despawning, while any other is despawned at once.
        if (Vector3.Distance(TowerController.Instance.disintegrationPivot.position, transform.position) < 20)
        {
            if (GetAngleDiff() < 90)
            {
                Disintegrate();
            }
            else
            {
                PoolManager.Instance.Despawn(this);
            }
        }
    }

    protected virtual void OnDestroy()
    {

    }

    public virtual void Activate()
    {
    }

    public virtual void ApplySettings(TowerObjectInfo settings)
    {
        instanceID = settings.instanceID;
    }

    public virtual TowerObjectInfo GetPlatformInfo()
    {
        return new TowerObjectInfo
        {
            prefabName = name,
            rotation = transform.rotation,
            position = transform.position,
            instanceID = instanceID
        };
    }

    protected virtual float GetAngleDiff()
    {
        // Quaternion.Angle gives 0 to 180 degrees, so the 90 test splits the range in half.
        return Quaternion.Angle(PlayerController.instance.transform.rotation, transform.rotation);
    }

    public virtual void EditorGUIOptions()
    {
    }
}
