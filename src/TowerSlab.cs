/*
 * A pooled wall slab showing one slice of a shared texture, with tinted vertex colors and animated
 * entry and exit. Init sets the slice, resets the tint, registers for scene clearing and may start
 * the entry; AnimateExit darkens, spins and shrinks the slab before despawning it; OnDespawn kills
 * the tweens and restores the scale for reuse.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class TowerSlab : PoolObject
{
    Material originalMaterial;
    GameObject slabPivot;
    MeshFilter meshFilter;
    Tweener entryTween;
    Sequence exitSequence;
    Mesh mesh;
    public Renderer meshRenderer;
    Color mainColor;
    Vector2[] newUvs = new Vector2[4];
    Color[] colours = new Color[4];

    public override void OnSpawn()
    {
    }

    public override void OnDespawn()
    {
        if (exitSequence != null)
        {
            exitSequence.Kill();
        }
        if (entryTween != null)
        {
            entryTween.Kill();
        }
        NotificationCenter.RemoveListener(HandleClearScene, NotificationType.ClearScene);
        meshRenderer.transform.localScale = Vector3.one;
    }

    void Awake()
    {
        // Reading .mesh gives this renderer its own mesh instance, so the UV and color writes
        // below affect only this slab.
        mesh = meshRenderer.GetComponent<MeshFilter>().mesh;
    }

    public void Init(Material originalMaterial, bool animate, int faceIndex, float uvHeight, float uvYoffset)
    {
        // Each face index selects a column of fixed width, e.g. faceIndex 3 gives U from about 0.2
        // to 0.267; uvYoffset and uvHeight set the vertical range.
        float xOffset = 0.0666666675f * faceIndex;
        float uvWidth =  0.0666666675f;
        newUvs[2] = new Vector2(xOffset, uvYoffset);
        newUvs[3] = new Vector2(xOffset + uvWidth, uvYoffset + uvHeight);
        newUvs[0] = new Vector2(xOffset + uvWidth, uvYoffset);
        newUvs[1] = new Vector2(xOffset, uvYoffset + uvHeight);
        // Unity requires the UV array length to match the vertex count, so this expects a
        // four-vertex mesh.
        mesh.uv = newUvs;
        MainColor = new Color(0.5f, 0.5f, 0.5f);
        NotificationCenter.AddListener(HandleClearScene, NotificationType.ClearScene);
        if (animate)
        {
            AnimateEntry(UnityEngine.Random.Range(0, 1.0f));
        }
    }

    public Color MainColor
    {
        get { return mainColor; }
        set
        {
            // Writes the tint to every vertex color; HOTween animates this by the property name
            // MainColor, so renaming it breaks the exit fade.
            mainColor = value;
            for (int i = 0; i < colours.Length; i++)
            {
                colours[i] = mainColor;
            }
            mesh.colors = colours;
        }
    }

    void HandleClearScene(Notification note)
    {
        PoolManager.Instance.Despawn(this);
    }

    public void AnimateExit(float delay)
    {
        // Slabs turned more than 90 degrees from the player skip the animation and despawn at
        // once.
        if (GetAngleDiff() > 90)
        {
            PoolManager.Instance.Despawn(this);
            return;
        }
        exitSequence = new Sequence();
        exitSequence.Insert(delay, HOTween.To(this, 0.5f, new TweenParms().Prop("MainColor", Color.black, false).Ease(EaseType.EaseOutQuad)));
        // Random.Range with ints excludes the max, so the half turn repeats 1 to 3 times, each
        // taking 2 s.
        exitSequence.Insert(0.5f + delay, HOTween.To(transform, 2, new TweenParms().Prop("rotation", new Vector3(0, 180, 0), true).Ease(EaseType.EaseInQuad).Loops(UnityEngine.Random.Range(1, 4))));
        exitSequence.Insert(1f + delay, HOTween.To(meshRenderer.transform, 2, new TweenParms().Prop("localScale", meshRenderer.transform.localScale / 2f, false).Ease(EaseType.EaseInQuad)));
        exitSequence.ApplyCallback(CallbackType.OnComplete, () =>
        {
            PoolManager.Instance.Despawn(this);
        });

        exitSequence.Play();
    }
    protected float GetAngleDiff()
    {
        return Quaternion.Angle(PlayerController.instance.transform.rotation, transform.rotation);
    }

    public void AnimateEntry(float delay)
    {
        meshRenderer.transform.localScale = Vector3.zero;
        entryTween = HOTween.To(meshRenderer.transform, 1, new TweenParms().Prop("localScale", Vector3.one, false).Ease(EaseType.EaseOutBack).Delay(delay));
    }
}
