/*
 * Plays the camera's Animator in step with game events. It triggers on game start, on each next
 * choosing round, at attack end and at choice end. It pulses on beats only in the attacking phase
 * and returns on game over.
 */
using UnityEngine ;
using UnityEngine.UI ;
using DG.Tweening;

public class CameraMobility : MonoBehaviour
{
    Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        EventManager.instance.NewGame += StartGameMovement;
        EventManager.instance.EndAttack += ReactToDamage;
        EventManager.instance.FreshBeat += Pulse;
        // NextChoose fires both the Start trigger and the PlayerTurn flip, so each round both
        // re-runs the start move and swaps sides.
        EventManager.instance.NextChoose += StartGameMovement;
        EventManager.instance.NextChoose += SwapHotSeat;
        EventManager.instance.EndChoose += ZoomToDancer;
        EventManager.instance.EndGameOver += MainMenu;

        anim = GetComponent<Animator>();
    }

    public void StartGameMovement()
    {
        anim.SetTrigger("Start");
    }

    public void SwapHotSeat()
    {
        // This toggles instead of setting, so the side shown depends on how many NextChoose events
        // have passed since MainMenu cleared it to false.
        anim.SetBool("PlayerTurn", !anim.GetBool("PlayerTurn"));
    }

    public void Pulse()
    {
        if (GameManager.instance.curState.Equals(GameState.AttackingPhase))
        {
            anim.SetTrigger("Pulse");
        }
    }

    public void ReactToDamage()
    {
        anim.SetTrigger("React");
    }

    public void ZoomToDancer()
    {
        anim.SetTrigger("Zoom");
    }

    public void MainMenu()
    {
        anim.SetTrigger("Main Menu");
        anim.SetBool("PlayerTurn", false);
    }
}
