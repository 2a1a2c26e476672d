using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// -------------------------------'
// This script uses lerping to change the color of the target image according to the slider value steps. If at max slider value, the color will be fully the first color ( _colors[0] = maxcolor )
// The same idea apply for the sprites. The first and last sprites are separated from the list to apply respectively to the max and min values. They are not in the list.
// The _colors and _spriteElements list thus apply to the range from the max to the min in order to apply a certain number of different sprites and colors.
//-------------------------------
[RequireComponent(typeof(Slider))]
public class SliderFeedBack : MonoBehaviour
{
    [SerializeField] private bool                    _changeImageColor;
    [SerializeField] [Tooltip("Colors of the fill image of the slider, the first one is when slider is at max value, and will make a color gradient to the next one in the list until the last one which corresponds to the min value")] 
    private List<Color>                              _colors;
    [SerializeField] [Tooltip("Sprites that will changed according to the value of the slider. The first one of the list corresponds to max value, and last one to the min value.")]
    private List<Sprite>                             _spriteElements;
    [SerializeField] private Sprite                  _minSprite;
    [SerializeField] private Sprite                  _maxSprite;
    
    [SerializeField] private Image                   _imageToChange;
    [SerializeField] private Image                   _fillImage;
    [SerializeField] private Slider                  _attachedSlider;

    [SerializeField] private Sprite                  _particleEffectSpriteValueGoesUp;
    [SerializeField] private Sprite                  _particleEffectSpriteValueGoesDown;
    [SerializeField] private UIParticleSystem        _uiParticleSystem;

    [SerializeField] private bool                    _lerpColor = true;
    
    /// <summary>
    /// A single delegate instance is kept so that RemoveListener in OnDisable matches the one added
    /// in OnEnable.
    /// </summary>
    private UnityAction<float>                       OnValueChanged;

    private void Awake()
    {
        if (_attachedSlider == null)
        {
            _attachedSlider = GetComponent<Slider>();
        }
        // Added in Awake because OnEnable, which registers the listener, runs right after Awake.
        OnValueChanged += UpdateDisplay;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void UpdateDisplay(float f = 0)
    {
        UpdateSprite();
        UpdateColor();
    }

    public void AddValueImmediate(float value)
    {
        _attachedSlider.value += value;
    }

    public void SetValue(float value)
    {
        _attachedSlider.value = value;
    }

    public IEnumerator AddValueLerping(float value, float lerpDuration = 1)
    {
        float elapseTime = 0;
        float baseValue = _attachedSlider.value;
        // The target is fixed at the start, so other changes made during the lerp are overwritten.
        float target = baseValue + value;
        Play(value, lerpDuration);
        while (elapseTime < lerpDuration)
        {
            _attachedSlider.value = Mathf.Lerp(baseValue, target, elapseTime/ lerpDuration);

            // Time is added after the wait, so the last frame may stop short of target; the slider
            // is set to target once the time is over.
            yield return new WaitForEndOfFrame();
            elapseTime += Time.deltaTime;
        }
        _attachedSlider.value = target;

        yield return null;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            Debug.Log("hi");
            StartCoroutine(AddValueLerping(1,1));
        }
        else if(Input.GetKeyDown(KeyCode.Keypad2))
        {
            StartCoroutine(AddValueLerping(-1,1));
        }
    }

    public void UpdateColor()
    {
        if(_colors.Count == 0)
            return;
        
        if (_colors.Count == 1)
        {
            _fillImage.color = _colors[0];
            if (_changeImageColor)
            {
                _imageToChange.color = _colors[0];
            }
            return;
        }
        
        int index = _lerpColor ? FindColorStep() : FindStep(_colors.Count);       
        
        if(_lerpColor)
        {
            float stepNVal = GetStepNormalizeValue(_colors.Count-1);
            // The colour list covers Count - 1 bands from max down to min. Example: 3 colours
            // gives step 0.5; a normalized value of 0.3 is 0.7 from the top, which is band 1 at t
            // = (0.7 - 0.5) / 0.5 = 0.4 between colours 1 and 2.
            Color color = Color.Lerp(_colors[index], _colors[index + 1], ( 1f - _attachedSlider.normalizedValue - stepNVal * index) / (stepNVal)); 
            _fillImage.color = color;
            if (_changeImageColor)
            {
                _imageToChange.color = color;
            }
        }
        else
        {
            _fillImage.color = _colors[index];
            if (_changeImageColor)
            {
                _imageToChange.color = _colors[index];
            }
        }
    }

    public void UpdateSprite()
    {
        // The exact min and max values use their own sprites, and these are checked before the
        // list.
        if (_attachedSlider.value == _attachedSlider.minValue && _minSprite != null)
        {
            _imageToChange.sprite = _minSprite;
            return;
        }
        if (_attachedSlider.value == _attachedSlider.maxValue && _maxSprite != null)
        {
            _imageToChange.sprite = _maxSprite;
            return;
        }

        if (_spriteElements.Count == 0)
        {
            return;
        }
        
        int index = FindSpriteStep();    
        _imageToChange.sprite = _spriteElements[index];
    }

    public void Play(float value, float duration)
    {
        if (_uiParticleSystem == null)
        {
            return;
        }
        
        _uiParticleSystem.Duration = duration;

        if (value > 0)
        {
            _uiParticleSystem.Particle = _particleEffectSpriteValueGoesUp;
        }
        else
        {
            _uiParticleSystem.Particle = _particleEffectSpriteValueGoesDown;
        }
        _uiParticleSystem.Init();
        _uiParticleSystem.Play();
    }

    private int FindColorStep()
    {
        return FindStep(_colors.Count - 1);
    }

    private int FindSpriteStep()
    {
        return FindStep(_spriteElements.Count);
    }

    private int FindStep(int numberOfSteps) // - 1 because first and last sprites are assigned respectively to max and min value independent of the steps and are seperated from the list. The step is not including the step of the first and last sprites.
    {
        float stepNVal = GetStepNormalizeValue(numberOfSteps);      
        // 0.9999 keeps the full value in band 0 and the empty value in the last band instead of
        // one past it. Example: 4 steps and a value of 0 gives (int)(0.9999 / 0.25) = 3.
        int index = (int)((0.9999f - _attachedSlider.normalizedValue) / stepNVal);
        return index;
    }

    private float GetStepNormalizeValue(int numberOfSteps)
    {
        return 1f / numberOfSteps;
    }

    private void OnEnable()
    {
        // The display is refreshed on enable so it matches a value that changed while the
        // component was disabled.
        _attachedSlider.onValueChanged.AddListener(OnValueChanged);
        UpdateDisplay();
    }

    private void OnDisable()
    {
        _attachedSlider.onValueChanged.RemoveListener(OnValueChanged);
    }
}
