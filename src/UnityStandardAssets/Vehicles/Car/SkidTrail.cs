/*
 * Checks once per frame whether this trail's parent has been detached from its own parent, and
 * once it has, schedules this object's destruction after m_PersistTime seconds.
 */
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        [SerializeField] private float m_PersistTime;

        private IEnumerator Start()
        {
            while (true)
            {
                yield return null;

                // check if our parent (which is removed when the skid is complete)
                // no longer has a parent
                if (transform.parent.parent == null)
                {
                    Destroy(gameObject, m_PersistTime);
                }
            }
        }
    }
}
