/*
 * A small working replacement for the third-party asset script UIParticleSystem: Init readies one
 * hidden child Image showing Particle, and Play shows it for Duration seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIParticleSystem : MonoBehaviour
{
    public float Duration;
    public Sprite Particle;

    private Image _image;

    public void Init()
    {
        if (_image == null)
        {
            GameObject particle = new GameObject("Particle", typeof(RectTransform), typeof(Image));
            particle.transform.SetParent(transform, false);
            _image = particle.GetComponent<Image>();
        }
        _image.sprite = Particle;
        _image.gameObject.SetActive(false);
    }

    public void Play()
    {
        _image.gameObject.SetActive(true);
        StartCoroutine(HideAfterDuration());
    }

    private IEnumerator HideAfterDuration()
    {
        yield return new WaitForSeconds(Duration);
        _image.gameObject.SetActive(false);
    }
}
