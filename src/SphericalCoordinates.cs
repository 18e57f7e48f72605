/*
 * Holds a radius and two angles in radians and converts them to a Vector3. Elevation tilts up from
 * the XZ plane toward Y, and Polar turns around the Y axis.
 */
using UnityEngine;

public class SphericalCoordinates {
    public float Radius {get; set;} 
    public float Polar {get; set;}
    public float Elevation { get; set; }

    public SphericalCoordinates() {

    }
    public SphericalCoordinates(float radius, float polar, float elevation) {
        Radius = radius;
        Polar = polar;
        Elevation = elevation;
    }

    public Vector3 GetCartesianCoordinates() {
        // For example, Radius 2, Elevation 0 and Polar 0 give (2, 0, 0).
        float planarRadius = Radius * Mathf.Cos(Elevation);
        return new Vector3(planarRadius * Mathf.Cos(Polar), Radius * Mathf.Sin(Elevation), planarRadius * Mathf.Sin(Polar));
    }
}
