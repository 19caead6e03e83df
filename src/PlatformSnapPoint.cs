/*
 * Places another platform's outer pivot so that it lines up with this snap point. It turns the
 * pivot about the vertical axis, puts it on this platform's XZ position, and sets its height so
 * that the target's opposite snap point ends at this point's height.
 */
using UnityEngine;

public class PlatformSnapPoint : MonoBehaviour
{
    public SnapPointType snapPointType;
    public GenericPlatform platform;
    
    public void SnapToPt(Transform targetOuterPivot)
    {
        // Both vectors are flattened to XZ: one points from the inner pivot to the platform origin
        // and the other from this snap point to the origin. rotDiff turns the first onto the
        // second.
        Vector3 snapPointXZ = Vector3.Scale(platform.transform.position, new Vector3(1, 0, 1)) - Vector3.Scale(platform.innerPivot.position, new Vector3(1, 0, 1));
        Vector3 target = Vector3.Scale(platform.transform.position, new Vector3(1, 0, 1)) - Vector3.Scale(transform.position,new Vector3(1, 0, 1));
        Quaternion rotDiff = Quaternion.FromToRotation(snapPointXZ, target);

        // rot faces along the flattened direction from this snap point to the platform origin and
        // is then combined with rotDiff.
        var rot = Quaternion.LookRotation(Vector3.Scale(platform.transform.position, new Vector3(1, 0, 1)) - Vector3.Scale(transform.position, new Vector3(1, 0, 1)));

        targetOuterPivot.transform.rotation = rot * rotDiff;

        float heightDiff = 0;

        var targetPlatform = targetOuterPivot.GetComponent<GenericPlatform>();

        if (targetPlatform != null)
        {
            switch (snapPointType)
            {
                case SnapPointType.Left:
                    if (targetPlatform.rightSnapPt != null)
                    {
                        // A left point mates with the target's right point. If the target pivot is
                        // at y 10 and its right point at 12, heightDiff is -2, so the final pivot
                        // y of this.y - 2 puts that right point at this.y.
                        heightDiff = targetOuterPivot.position.y - targetPlatform.rightSnapPt.transform.position.y;
                    }


                    break;

                case SnapPointType.Right:
                    if (targetPlatform.leftSnapPt != null)
                    {
                        heightDiff = targetOuterPivot.position.y - targetPlatform.leftSnapPt.transform.position.y;
                    }


                    break;
            }
        }

        // XZ comes from this platform's origin, so the target shares its centre, and only the
        // rotation decides where around it the target sits.
        targetOuterPivot.transform.position = new Vector3(this.platform.transform.position.x, transform.position.y, this.platform.transform.position.z) + new Vector3(0, heightDiff, 0);
    }
}
