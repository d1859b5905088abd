using UnityEngine;

/// <summary>
/// Hands the player's input to the car each physics step. The tilt and analog controls both feed
/// the same axes, so it reads the axes whichever control is active.
/// </summary>
public class BP_CarUserControl : MonoBehaviour
{
    private BP_TransformCarController car;

    void Start()
    {
        car = GetComponent<BP_TransformCarController>();
    }

    void FixedUpdate()
    {
        car.Move(CrossPlatformInput.GetAxis("Horizontal"), CrossPlatformInput.GetAxis("Vertical"));
        car.CalculateSparks();
    }
}
