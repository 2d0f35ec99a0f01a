/*
 * Casts a ray from the main camera through a screen point and returns where it meets the z = 0
 * plane.
 */
using UnityEngine;

public class WyznaczanieDystansu : MonoBehaviour
{
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition)
    {
        var ray = Camera.main.ScreenPointToRay(screenPosition);
        var plaszczyzna = new Plane(Vector3.forward, new Vector3(0, 0, 0));
        // When the ray runs parallel to the plane, distance comes back zero, so the ray's origin
        // is returned.
        plaszczyzna.Raycast(ray, out var distance);
        return ray.GetPoint(distance);
    }
}
