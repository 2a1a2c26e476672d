/*
 * Keeps one persistent instance reachable through Instance and plays named states on the camera
 * and fade Animators. The canvas and speed-effect methods play theirs on the other two.
 */
using UnityEngine;

public class AnimatorManager : MonoBehaviour
{
    public static AnimatorManager Instance{get;private set;}

    [SerializeField] private Animator CameraAnim;
    [SerializeField] private Animator MainCanvasAnim;
    [SerializeField] private Animator FadeBlackAnim;
    [SerializeField] private Animator SpeedEffectAnim;

    void Awake()
    {
        // The first instance survives scene loads. Any later copy destroys its whole GameObject,
        // so Instance keeps pointing at the first one.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    public void StartIntroAnim()
    {
        // The state is started by name, so the camera Animator must contain a state called
        // "CameratoTuto".
        CameraAnim.Play("CameratoTuto");
    }

    public void FadeToBlack()
    {
        FadeBlackAnim.Play("FadeBlack");
    }

    public void CanvasFadeOut()
    {
        MainCanvasAnim.Play("fadeOut");
    }

    //Quand le temps ralentit
    public void SpeedEffect()
    {
        SpeedEffectAnim.Play("speedOn");
    }

    //Quand le temps montre la fin du slow motion
    public void SpeedEffectOff()
    {
        SpeedEffectAnim.Play("SpeedOff");
    }
}
