/*
 * Plays the dummy's hit animation by firing the Animator's "hit" trigger whenever OnHit is called.
 */
using UnityEngine;

public class HitDummy : MonoBehaviour
{

    private Animator DummyAnimator;		// Reference to the Animator component.
    public GameObject hay;	

void Start()
	{
        DummyAnimator = GetComponent<Animator>();
        
	}

    public void OnHit()
    {
        DummyAnimator.SetTrigger("hit");
    }

 

}
