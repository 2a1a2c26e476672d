/*
 * A rectangle of _size centred on this object in the XY plane. Contains reads only the transform,
 * so a hidden zone gives the same answer as a shown one.
 */
using UnityEngine;

public class Zones : MonoBehaviour
{
    public PositionStatus Status;
    [SerializeField] private Vector2 _size;

    public bool Contains(Vector3 position)
    {
        Vector3 centre = transform.position;
        return Mathf.Abs(position.x - centre.x) <= _size.x / 2 && Mathf.Abs(position.y - centre.y) <= _size.y / 2;
    }
}
