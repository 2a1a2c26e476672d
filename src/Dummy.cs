/*
 * Gives a training dummy a score of 0 or 1 and plays its end-of-round effects, inheriting its
 * limits check, particle helper and effect prefabs from Character. Animation first waits for the
 * base animation. A dummy that fails shows a skull and dark aura. A scored dummy shows a smiley
 * and holy aura, then the ninja appears in smoke, strikes it and vanishes.
 */
using System.Collections;
using UnityEngine;

public class Dummy : Character
{
    [SerializeField]
    private GameObject _ninja;
    private HitDummy _hitDummy;
    private Animator _animator;

    #region Behaviour
    private void Awake()
    {
        _hitDummy = GetComponent<HitDummy>();
        _animator = GetComponent<Animator>();
    }
    #endregion

    #region PublicMethods
    public override int Score()
    {
        // One point only when both hold: inside the limits and _nbAngleMort above zero. If either
        // fails, the score is 0.
        return IsInsideLimits && _nbAngleMort > 0 ? 1 : 0;
    }

    public override IEnumerator Animation()
    {       
        // Runs the inherited animation to completion before any dummy-specific effect starts.
        yield return base.Animation();

        if (Score() <= 0)
        {
            PlayParticlesAt(_skull, transform.position + Vector3.up * 1.5f, "Skull");
            PlayParticlesAt(_darkAura, transform.position, "DarkAura");

            // The failure path ends here, so the ninja is never activated.
            yield break;
        }

        PlayParticlesAt(_smiley, transform.position + Vector3.up * 1.5f, "Smiley");
        PlayParticlesAt(_holyAura, transform.position, "HolyAura");

        _ninja.SetActive(true);
        PlayParticlesAt(_blackSmokePrefab, _ninja.transform.position, "BlackSmoke");
        // The scored path waits 1 s before the strike, 1 s after it and 0.4 s after the vanish, so
        // it adds 2.4 s in all.
        yield return new WaitForSeconds(1);

        _ninja.GetComponent<Animator>().Play("atk2");
        PlayParticlesAt(_hitDummy.hay, this.transform.position, "Hay");
        GetComponent<HitDummy>().OnHit();
        yield return new WaitForSeconds(1);

        PlayParticlesAt(_blackSmokePrefab, _ninja.transform.position, "BlackSmoke");
        _ninja.SetActive(false);

        yield return new WaitForSeconds(0.4f);
    }
    #endregion
}
