/*
 * The base type for platforms, holding two snap points and an OnPlayerEnter hook that is empty
 * here and overridden by subtypes.
 */
using UnityEngine;
using Holoville.HOTween;

public class GenericPlatform : TowerObject
{
    public PlatformSnapPoint leftSnapPt;
    public PlatformSnapPoint rightSnapPt;

    public virtual void OnPlayerEnter()
    {
    }
}
