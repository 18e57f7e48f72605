/*
 * Turns the object every frame to face the main camera's position.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    public Billboard()
    {
    }

    void Update()
    {
        transform.LookAt(Camera.main.transform.position);
    }
}
