/*
 * One situation: its vehicles, play zone, spawn point, camera and the camera's travelling path.
 * The situation is a root object of the scene, inactive until played.
 */
using System.Collections.Generic;
using UnityEngine;

public class Details : MonoBehaviour
{
    public List<Vehicule> VehiculeList;
    public Limits ZonePlacement;
    public Transform SpawnPoint;
    public Camera SituationCamera;
    public List<NodeListClass> Travelling;
}
