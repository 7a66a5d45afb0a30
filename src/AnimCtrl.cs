/*
 * Update counts down a random delay of 1 to 3 seconds and then sets cannext, and the coroutine,
 * polling every frame, answers by firing one random Animator trigger and clearing the flag so the
 * countdown runs again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimCtrl : MonoBehaviour
{
    Animator anim;
    bool cannext;
    int index;
    float countdown;

    void Start()
    {
        countdown = Random.Range(1f, 3);
        anim = GetComponent<Animator>();
        StartCoroutine("ChangeAnim");
    }
    IEnumerator ChangeAnim()
    {
        while (true)
        {
            if (cannext)
            {

                // The int overload excludes its upper bound, so index is 1 to 6, and a 6 sets no
                // trigger.
                index = Random.Range(1, 7);
                if (index == 1)
                {
                    anim.SetTrigger("Jump1");
                }
                else if (index == 2)
                {
                    anim.SetTrigger("Jump2");
                }
                else if (index == 3)
                {
                    anim.SetTrigger("Jump3");
                }
                else if (index == 4)
                {
                    anim.SetTrigger("Rool1");
                }
                else if (index == 5)
                {
                    anim.SetTrigger("Rool2");
                }

                // Clearing the flag even after a 6 hands control back to Update.
                cannext = false;
            }
            // Resumes on the next frame.
            yield return 0;
        }
    }
    void Update()
    {
        if (!cannext)
        {
            countdown -= Time.deltaTime;
            if (countdown <= 0)
            {
                cannext = true;
                // The new delay is set now, but Update only spends it once the coroutine clears
                // cannext.
                countdown = Random.Range(1f, 3f);
            }
        }
    }
}
