using UnityEngine;

/// <summary>
/// The car's renderers, kept by InGameNotifier.carTexture; nothing in the race scene calls it.
/// </summary>
public class VehicleRenderers : MonoBehaviour
{
}
