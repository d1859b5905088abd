using UnityEngine;

/// <summary>
/// The car selection buttons, kept by InGameNotifier.carSelected; nothing in the race scene calls it.
/// </summary>
public class ButtonsNotifier : MonoBehaviour
{
}
