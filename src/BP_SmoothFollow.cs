using UnityEngine;

public class BP_SmoothFollow : BP_Singleton<BP_SmoothFollow>
{
    // The target we are following
    public BP_TransformCarController target;
    // The distance in the x-z plane to the target
    public float distance = 3.0f;
    // the height we want the camera to be above the target
    public float height = 3.0f;

    /// <summary>
    /// Used as a Lerp fraction per frame: at 5 and 60 fps about 8% of the remaining gap closes each
    /// frame. Lerp clamps the fraction at 1, so very large values snap.
    /// </summary>
    public float damping = 5.0f;

    public float rotationDamping = 10.0f;

    private void Start()
    {
        // Follows the first active car in the list. If none is active, the inspector value stays.
        foreach (var Car in ChangeCar.Instance.Cars)
        {
            if (Car.gameObject.activeInHierarchy)
            {
                target = Car.transform.GetComponent<BP_TransformCarController>();
                break;
            }

        }
    }

    void Update()
    {
        float wantedRotationAngle = target.transform.eulerAngles.y;
        float wantedHeight = target.transform.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, damping * Time.deltaTime);

        // Convert the angle into a rotation
        var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        transform.position = target.transform.position;
        // The offset uses the damped yaw, not the target's own yaw, so the camera swings round
        // smoothly.
        transform.position -= currentRotation * Vector3.forward * distance;

        // Set the height of the camera
        transform.SetY(currentHeight);

        // Always look at the target
        transform.LookAt(target.transform);
    }
}
