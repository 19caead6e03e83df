/*
 * Moves the object by positionOffset in local or world space, and in the editor draws a
 * translucent green cube where it will end up. Both tween methods pass true as HOTween's relative
 * flag, so To adds the offset to the current position. From starts the object at the offset and
 * brings it back to where it was.
 */
using UnityEngine;

using Holoville.HOTween;

/// <summary>
/// HTMoveAnimation.cs
/// Animate movements of the object it's attatched to.
/// </summary>
public class HTMoveAnimation : HTControl
{
    #region variables

    public Vector3 positionOffset;

    /// <summary>
    /// Selects whether the tween drives localPosition or position.
    /// </summary>
    public AnimationSpace space;

    [HideInInspector]
    public Vector3 gizmosCenter;

    public bool useQuadTransition;

    #endregion

    #region unity

    /// <summary>
    /// Uses the mesh bounds when a MeshFilter exists and otherwise a BoxCollider's size. With
    /// neither component present, nothing is drawn.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        MeshFilter filter = GetComponent<MeshFilter>();

        if (filter != null)
        {
            Gizmos.color = new Color(0, 1, 0, 0.15f);
            // Mesh bounds are in local space, so the center is transformed to world space before
            // the offset is added. gizmosCenter keeps the result.
            gizmosCenter = transform.TransformPoint(filter.sharedMesh.bounds.center) + positionOffset;
            // The size converts to a Vector4 with w of 0, so the TRS matrix rotates and scales it
            // but does not translate it.
            Gizmos.DrawCube(gizmosCenter, Matrix4x4.TRS(transform.position, transform.rotation, transform.localScale) * filter.sharedMesh.bounds.size);
        }
        else
        {
            BoxCollider box = GetComponent<BoxCollider>();
            if (box != null)
            {
                Gizmos.color = new Color(0, 1, 0, 0.15f);
                // The collider's size is drawn unscaled, centred at the pivot plus the offset; the
                // collider's own center is not used.
                Gizmos.DrawCube(transform.position + positionOffset, box.size);
            }
        }
    }

    #endregion


    #region methods

    public override Tweener ToAnimation()
    {
        // Local space moves relative to the parent, while world space moves the object's world
        // position.
        string property = (space == AnimationSpace.Local) ? "localPosition" : "position";
        if (easeType == Holoville.HOTween.EaseType.AnimationCurve)
        {
            tween = HOTween.To(transform, duration, new TweenParms().Prop(property, positionOffset, true).Delay(delay).Ease(curve));
        }
        else
        {
            tween = HOTween.To(transform, duration, new TweenParms().Prop(property, positionOffset, true).Delay(delay).Ease(easeType));
        }

        return tween;
    }

    public override Tweener FromAnimation()
    {
        string property = (space == AnimationSpace.Local) ? "localPosition" : "position";
        if (easeType == Holoville.HOTween.EaseType.AnimationCurve)
        {
            tween = HOTween.From(transform, duration, new TweenParms().Prop(property, positionOffset, true).Delay(delay).Ease(curve));
        }
        else
        {
            tween = HOTween.From(transform, duration, new TweenParms().Prop(property, positionOffset, true).Delay(delay).Ease(easeType));
        }

        return tween;
    }
    #endregion

} // end of class
