/*
 * Shows one button's pressed or released sprite. It listens to EventManager KeyDown and KeyUp and
 * reacts only when both the ID and the direction match its own. On a matching press it also
 * forwards the press through EventManager.Sync.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
    SpriteRenderer sr;
    public Sprite defaultImage;
    public Sprite pressedImage;
    public int iD;
    public Direction directionToPress;

    // Start is called before the first frame update
    protected void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        EventManager.instance.KeyDown += Down;
        EventManager.instance.KeyUp += Up;
    }

    private void Down(Direction d, int i)
    {
        if (iD == i)
        {
            if (directionToPress.Equals(d))
            {
                sr.sprite = pressedImage;
                EventManager.instance.Sync(d, i);
            }
        }
    }

    private void Up(Direction d, int i)
    {
        if (iD == i)
        {
            if (directionToPress.Equals(d))
            {
                sr.sprite = defaultImage;
            }
        }
    }
}
