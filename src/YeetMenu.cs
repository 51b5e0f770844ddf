/*
 * Controls the title menu. It pulses on beats in the main-menu state until any key is pressed,
 * then plays the start sound and the yeet animation once, guarded by
 * GameManager.startButtonPushed. Kill hides the object, and EndGameOver brings it back.
 */
using UnityEngine;
using DG.Tweening;

public class YeetMenu : MonoBehaviour
{
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        EventManager.instance.FreshBeat += MenuPulse;
        EventManager.instance.EndGameOver += YeetBack;

        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKey && !GameManager.instance.startButtonPushed)
        {
            GameManager.instance.startButtonPushed = true;
            GameManager.instance.startSound.Play();
            // This clears a pulse trigger that is still queued so it cannot fire after yeet.
            anim.ResetTrigger("Perfect Pasta");
            anim.SetTrigger("yeet");
        }
    }

    public void MenuPulse()
    {
        if (GameManager.instance.curState.Equals(GameState.MainMenu))
        {
            if (!GameManager.instance.startButtonPushed)
            {
                anim.SetTrigger("Perfect Pasta");
            }
        }
    }

    public void Kill()
    {
        this.gameObject.SetActive(false);
    }

    public void YeetBack()
    {
        this.gameObject.SetActive(true);
    }
}
