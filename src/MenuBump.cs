/*
 * Animates the choosing-menu panel: it enters on NewGame and NextChoose, exits on EndChoose, and
 * bumps on each beat during the choosing phase. The indicator and one of two hot-seat sliders
 * follow GameManager.currentHotSeat, where iDOne 1 picks the player-team slider and any other
 * value the enemy-team one. Sliders show on EndAttack and hide on NextChoose or EndMatch.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuBump : MonoBehaviour
{
    Animator anim;
    public GameObject indicator;
    public GameObject sliderPlayerTeam;
    public GameObject sliderEnemyTeam;

    bool playerTurn;

    private void Awake()
    {
        playerTurn = false;
    }

    private void Start()
    {
        EventManager.instance.FreshBeat += Pulse;
        EventManager.instance.NextChoose += StartChoose;
        EventManager.instance.EndChoose += EndChoose;

        EventManager.instance.NewGame += StartChoose;
        EventManager.instance.EndAttack += ShowHotSeatSlider;
        EventManager.instance.NextChoose += HideHotSeatSlider;
        EventManager.instance.EndMatch += HideHotSeatSlider;

        anim = GetComponent<Animator>();
    }

    public void Pulse()
    {
        if (GameManager.instance.curState.Equals(GameState.ChoosingPhase))
        {
            anim.SetTrigger("Perfect Pasta");
        }
    }

    public void StartChoose()
    {
        indicator.SetActive(GameManager.instance.currentHotSeat.iDOne == 1);
        anim.SetTrigger("enter");
    }

    public void EndChoose()
    {
        anim.SetTrigger("exit");
    }

    public void ShowHotSeatSlider()
    {
        if (GameManager.instance.currentHotSeat.iDOne == 1)
        {
            sliderPlayerTeam.SetActive(true);
        }
        else
        {
            sliderEnemyTeam.SetActive(true);
        }
    }

    /// <summary>
    /// This overload matches EndMatch, which passes a Health; the argument is ignored.
    /// </summary>
    public void HideHotSeatSlider(Health h)
    {
        HideHotSeatSlider();
    }

    public void HideHotSeatSlider()
    {
        if (GameManager.instance.currentHotSeat.iDOne == 1)
        {
            sliderPlayerTeam.SetActive(false);
        }
        else
        {
            sliderEnemyTeam.SetActive(false);
        }
    }
}
