/*
 * Logs the name of each collider this object starts touching.
 */
using UnityEngine;



public class BP_PlayerCollision : MonoBehaviour
{
    void OnCollisionEnter(Collision other)
    {
        Debug.Log("OTHER:  " + other.collider.name);
    }
}
