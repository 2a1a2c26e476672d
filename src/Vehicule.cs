/*
 * A vehicle of a situation with its danger zone and its dead angles. The dead angles are children
 * of one group object, which is what is shown or hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class Vehicule : MonoBehaviour
{
    public Zones Danger;
    public List<Zones> DeadAngles;
}
