/*
 * Base of the samurai and the dummy. While dragging is enabled the character follows the mouse, and
 * dropping it records whether it stands inside the play zone and how many dead angles and danger
 * zones of the current situation hold it; Status and the subclasses' Score read those counts.
 * Animation is the shared opening of the end-of-round effects: a puff of black smoke, then half a
 * second.
 */
using System.Collections;
using UnityEngine;

public abstract class Character : MonoBehaviour
{
    [SerializeField] protected GameObject _skull;
    [SerializeField] protected GameObject _darkAura;
    [SerializeField] protected GameObject _smiley;
    [SerializeField] protected GameObject _holyAura;
    [SerializeField] protected GameObject _blackSmokePrefab;

    protected int _nbAngleMort;
    protected int _nbDanger;
    public bool IsInsideLimits;
    private bool _isDragEnabled;

    public PositionStatus Status
    {
        get
        {
            if (!IsInsideLimits) return PositionStatus.EPICFAIL;
            if (_nbAngleMort > 0) return PositionStatus.DEADANGLE;
            if (_nbDanger > 0) return PositionStatus.DANGER;
            return PositionStatus.SECURE;
        }
    }

    public abstract int Score();

    public virtual IEnumerator Animation()
    {
        PlayParticlesAt(_blackSmokePrefab, transform.position, "BlackSmoke");
        yield return new WaitForSeconds(0.5f);
    }

    public void CharReset()
    {
        _nbAngleMort = 0;
        _nbDanger = 0;
        IsInsideLimits = false;
    }

    public void EnableDrag(bool b)
    {
        _isDragEnabled = b;
    }

    protected void OnMouseDrag()
    {
        if (!_isDragEnabled) return;
        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        position.z = 0;
        transform.position = position;
    }

    protected void OnMouseUp()
    {
        if (!_isDragEnabled) return;
        Details details = GameManager.Instance.CurrentSituationDetails;
        IsInsideLimits = details.ZonePlacement.Contains(transform.position);
        _nbAngleMort = 0;
        _nbDanger = 0;
        foreach (Vehicule v in details.VehiculeList)
        {
            CountZone(v.Danger);
            foreach (Zones z in v.DeadAngles) CountZone(z);
        }
    }

    private void CountZone(Zones zone)
    {
        if (!zone.Contains(transform.position)) return;
        if (zone.Status == PositionStatus.DEADANGLE) _nbAngleMort++;
        else if (zone.Status == PositionStatus.DANGER) _nbDanger++;
    }

    protected void PlayParticlesAt(GameObject prefab, Vector3 position, string name)
    {
        GameObject go = Instantiate(prefab, position, Quaternion.identity);
        go.name = name;
        Destroy(go, 2f);
    }
}
