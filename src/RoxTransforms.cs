using UnityEngine;

/// <summary>
/// Class to hold index 0 and index 1 transform gameobjects to locate with script without having to search the root with game object names
/// </summary>
public class RoxTransforms : MonoBehaviour
{
    public Transform X0;
    public Transform X1;

    internal void SetParentCamera(Camera parentCamera)
    {
        // Attaches to the camera with zero offset, so the holder follows it exactly.
        transform.SetParent(parentCamera.transform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }
}
