/*
 * Drives a button for a computer-controlled side. An arrow entering its trigger arms it. On the
 * next FreshBeat outside the player's turn it sends a timed Down and later Up through
 * EventManager, the same calls keyboard input makes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIButtonController : ButtonController
{

    [SerializeField]
    private bool triggerable;

    void Start()
    {
        // This is needed because this Start hides the base one; without it the sprite renderer and
        // the KeyDown/KeyUp handlers are never set up.
        base.Start();
        triggerable = false;
        EventManager.instance.FreshBeat += AIPulse;
    }

    private void AIButtonPushSim(int cpu, Direction dir)
    {
        float wait = 0;
        float perfectDelay = Random.Range(0.05f, 0.1f);
        float imperfectDelay = Random.Range(0.4f, 0.7f);
        
        // About 80% of presses land 0.05–0.1 s after the beat, and the rest come 0.4–0.7 s late.
        if(Random.value >= 0.2f)
        {
            wait = perfectDelay;
        }
        else
        {
            wait = imperfectDelay;
        }

        StartCoroutine(AIReact(wait, cpu, dir));
    }

    IEnumerator AIReact(float offset, int cpu, Direction dir)
    {
        yield return new WaitForSeconds(offset);
        EventManager.instance.Down(dir, cpu);
        StartCoroutine(AIHold(Random.Range(.15f, .3f), cpu, dir));
    }

    IEnumerator AIHold(float f, int cpu, Direction dir)
    {
        yield return new WaitForSeconds(f);
        EventManager.instance.Up(dir, cpu);
    }

    public void AIPulse()
    {
        // Clearing triggerable afterwards means each arrow that enters the trigger yields at most
        // one simulated press.
        if (!GameManager.instance.playersturn && triggerable)
        {
            AIButtonPushSim(iD, base.directionToPress);
            triggerable =false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "arrow")
        {
            triggerable = true;
        }
    }
}
