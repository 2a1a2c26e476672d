/*
 * Fill image of the session timer: each frame its fillAmount follows the time left over the full
 * time, and AnimationReset fills it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerAnimation : MonoBehaviour
{
    [SerializeField] private Timer _timer;
    private Image _image;

    private void Awake()
    {
        _image = GetComponent<Image>();
    }

    private void Update()
    {
        if (_timer.MaxValue > 0)
        {
            _image.fillAmount = _timer.TimerValue / _timer.MaxValue;
        }
    }

    public void AnimationReset()
    {
        _image.fillAmount = 1;
    }
}
