using UnityEngine;

//A class for defining different types of damped behaviour
public static class Damping
{
    //simple damping
    public static float SimpleDamping(float actualValue, float destinationValue, float dampingFactor)
    {
        // The lerp factor is rate × deltaTime, e.g. 5 at 60fps closes about 8.3% of the gap per
        // frame. Products above 1 are clamped by Lerp, which snaps to the destination.
        return Mathf.Lerp(actualValue, destinationValue, dampingFactor * Time.deltaTime);
    }

    public static Vector3 SimpleDamping(Vector3 actualValue, Vector3 destinationValue, float dampingFactor)
    {
        return Vector3.Lerp(actualValue, destinationValue, dampingFactor * Time.deltaTime);
    }

    //Spring Damping
    //Speed is calculated as:
    //acceleration = -stiffness * delta - damping * velocity
    //velocity += acceleration * deltaTime
    //return actualValue + velocity * deltaTime;

    //The damping ratio can be calculated by dividing the damping by 2 time the square root of the stiffness
    public static float SpringDamping(float actualValue, float destinationValue, ref float velocity, float springStiffness, float springDamping)
    {
        // delta is the displacement from the target. Stiffness pulls against it and damping
        // resists the current velocity.
        float delta = actualValue - destinationValue;
        float acceleration = -springStiffness * delta - springDamping * velocity;        
        // Velocity is updated before position, and the new velocity moves the value (semi-implicit
        // Euler). Swapping the order changes the motion.
        velocity += acceleration * Time.deltaTime;
        return actualValue + velocity * Time.deltaTime;
    }

    public static Vector3 SpringDamping(Vector3 actualValue, Vector3 destinationValue, ref Vector3 velocity, float springStiffness, float springDamping)
    {        
        Vector3 delta = actualValue - destinationValue;
        Vector3 acceleration = -springStiffness * delta - springDamping * velocity;
        velocity += acceleration * Time.deltaTime;
        return actualValue + velocity * Time.deltaTime;
    }

    public static float GetSpringDampingRatio(float springStiffness, float springDamping)
    {
        // A ratio of 1 is critical damping, e.g. stiffness 100 and damping 20 give 20 / (2 × 10) =
        // 1. Below 1 the value overshoots and oscillates.
        return springDamping / (2f * Mathf.Sqrt(springStiffness));
    }
}
