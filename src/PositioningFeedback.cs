/*
 * End-of-round feedback: shows or hides its panels, and shows or hides the samurais of the round's
 * students (those who have one).
 */
using System.Collections.Generic;
using UnityEngine;

public class PositioningFeedback : MonoBehaviour
{
    [SerializeField] private List<GameObject> _panels;

    public void ActivatePanels(bool b)
    {
        foreach (GameObject panel in _panels)
        {
            panel.SetActive(b);
        }
    }

    public void ActivateSamurais(bool b)
    {
        foreach (Student s in PlayersManager.Instance.CurrentPlayers)
        {
            if (s.Samurai != null)
            {
                s.Samurai.gameObject.SetActive(b);
            }
        }
    }
}
