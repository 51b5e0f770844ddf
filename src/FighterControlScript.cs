/*
 * Drives a fighter's Animator from game events: a key press for this fighter's playerID fires the
 * matching direction trigger, and each fresh beat fires a Pulse trigger.
 */
using UnityEngine;

public class FighterControlScript : MonoBehaviour
{

    Animator anim;
    public int playerID;
    
    // Start is called before the first frame update
    void Start()
    {
        EventManager.instance.KeyDown += this.Down;
        EventManager.instance.FreshBeat += this.Pulse;

        anim = GetComponent<Animator>();
    }

    private void Down(Direction d, int p)
    {
        // Key events from every player reach every fighter, so this id check keeps each fighter to
        // its own input.
        if(p == playerID) {
            switch (d)
            {
                case Direction.LEFT:
                    anim.SetTrigger("Left");
                    break;
                case Direction.UP:
                    anim.SetTrigger("Up");
                    break;
                case Direction.DOWN:
                    anim.SetTrigger("Down");
                    break;
                case Direction.RIGHT:
                    anim.SetTrigger("Right");
                    break;
                default:
                    break;
            }
        }
    }
    void Pulse()
    {
        anim.SetTrigger("Pulse");
    }
}
