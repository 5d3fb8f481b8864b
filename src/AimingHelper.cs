/*
 * Computes an auto-aim pull in screen space. Among GameMode's targets it picks the one whose
 * projected rectangle is nearest the aim point, within a pixel radius and with no obstacle
 * reported, and returns the unit direction toward it. The radius is fixed at construction, and
 * AimingControl passes a fraction of the screen width.
 */
using System.Collections.Generic;
using UnityEngine;

public class AimingHelper
{
    private float _autoAimRadius;

    public AimingHelper(float aimRadius)
    {
        _autoAimRadius = aimRadius;
    }

    /// <summary>
    /// Returns zero when the list is empty, when no target qualifies, or when the aim point already
    /// lies inside the chosen rectangle, since normalizing a zero vector gives zero.
    /// </summary>
    public Vector2 CalculateAutoaim()
    {
        if (IsThereTargets())
        {
            return GetClosestToAimDirection().normalized;
        }

        return Vector2.zero;
    }

    private bool IsThereTargets()
    {
        return GameMode.instance.Targets.Count > 0;
    }

    private Vector2 GetClosestToAimDirection()
    {
        List<Targetable> aimTargets = GameMode.instance.Targets;

        Vector2 closestDirection = Vector2.zero;
        float shortesAimDistance = -1f;

        for (int i = 0; i < aimTargets.Count; i++)
        {
            Targetable target = aimTargets[i];

            if (!target.IsFitsInCamera)
            {
                continue;
            }

            Rect projection = target.BoundsProjectionToMainScreen;
            Vector2 direction = CalculateDirection(projection);

            if (direction.magnitude > _autoAimRadius)
            {
                continue;
            }

            float aimDistance = direction.magnitude;

            // The obstacle raycast runs only for a candidate that would beat the current best.
            // Ties keep the earlier target, and a distance of 0 cannot be beaten.
            if (shortesAimDistance < 0 || aimDistance < shortesAimDistance)
            {
                if (!target.RaycastObstaclesBetweenCamera())
                {
                    shortesAimDistance = aimDistance;
                    closestDirection = direction;
                }
            }
        }

        return closestDirection;
    }

    /// <summary>
    /// Gives the vector from the aim point toward the rectangle, or zero inside it; beside it only
    /// x is set. For a rectangle spanning x and y 100..200 and an aim point of (250, 150), the
    /// result is (-50, 0).
    /// </summary>
    private Vector2 CalculateDirection(Rect projection)
    {
        Vector2 aimPoint = Utilities.GetAimPoint();

        if (projection.Contains(aimPoint))
        {
            return Vector3.zero;
        }

        if (aimPoint.y > projection.yMin && aimPoint.y < projection.yMax)
        {
            if (aimPoint.x > projection.xMax)
            {
                return new Vector2(projection.xMax - aimPoint.x, 0);
            }

            if (aimPoint.x < projection.xMin)
            {
                return new Vector2(projection.xMin - aimPoint.x, 0);
            }
        }
        else
        {
            // Above or below the rect, the x pulls toward the centre and the y is the gap to the
            // nearest edge, both from the aim point toward the target.
            if (aimPoint.y > projection.yMax)
            {
                Vector2 pCenter = projection.center;
                return new Vector2(pCenter.x - aimPoint.x, projection.yMax - aimPoint.y);
            }

            if (aimPoint.y < projection.yMin)
            {
                return new Vector2(projection.center.x - aimPoint.x, projection.yMin - aimPoint.y);
            }
        }

        // Reached only when the aim point sits exactly on an edge that Contains excludes, such as
        // x equal to xMax.
        return projection.center - aimPoint;
    }
}
