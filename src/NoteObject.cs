/*
 * Moves a note arrow down the screen at a speed tied to beatTempo and decides whether it is hit or
 * missed. A key event counts as a hit only when the player id and direction match and the note
 * overlaps an Activator trigger. Leaving the Activator without being pressed counts as a miss.
 * Both outcomes unsubscribe from EventManager before destroying the note.
 */
using UnityEngine;

public class NoteObject : MonoBehaviour
{
    public bool canBePressed;
    /*
     * 0  up
     * 1  down
     * 2  left
     * 3  right
     */
    public Direction directionToPress;
    public bool pressed, missed;
    int iD;
    // Start is called before the first frame update
    void Start()
    {
        this.pressed = false;
        this.missed = false;
        EventManager.instance.KeyDown += this.Down;
        EventManager.instance.FreshBeat += this.StepByStep;
    }

    // Update is called once per frame
    void Update()
    {
        // Speed is 0.9285714 / beatTempo * 2 units per second, so with beatTempo 1 the note falls
        // about 1.857 units per second.
        transform.position -= new Vector3(0f, 0.9285714f / GameManager.instance.beatTempo * 2f * Time.deltaTime, 0f);
    }

    private void StepByStep()
    {

    }

    public void SetID(int i)
    {
        iD = i;
    }

    void Down(Direction d, int i)
    {
        if (i == iD)
        {
            if (directionToPress.Equals(d))
            {
                if (canBePressed)
                {
                    pressed = true;
                    GameManager.instance.NoteHit();
                    EventManager.instance.FreshBeat -= StepByStep;
                    EventManager.instance.KeyDown -= this.Down;
                    Destroy(this.gameObject);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Activator")
        {
            canBePressed = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!pressed && collision.tag == "Activator")
        {
            canBePressed = false;
            missed = true;
            GameManager.instance.NoteMissed();
            EventManager.instance.FreshBeat -= StepByStep;
            EventManager.instance.KeyDown -= this.Down;
            // A missed note lingers 3 s, flagged missed so the Spawner queue can drop it.
            Destroy(this.gameObject, 3.0f);
        }
    }
}
