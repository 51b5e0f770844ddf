/*
 * Raises C# events for the game's scripts. Awake stores the latest instance in the static field,
 * which stays null until one wakes. Each public method raises one event and passes on its
 * direction and ID or Health. A raise with no subscribers does nothing. Handlers run synchronously
 * in subscription order inside the raising call, so one that throws skips the rest and its
 * exception reaches the caller.
 */
using System;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    public static EventManager instance;

    public event Action FreshBeat;
    public event Action<Direction, int> KeyDown;
    public event Action<Direction, int> KeyUp;
    public event Action<Direction, int> Synchro;
    public event Action NewGame;
    public event Action NextChoose;
    public event Action EndChoose;
    public event Action InteractMenu;
    public event Action EndAttack;
    public event Action EndGameOver;
    public event Action<Health> EndMatch;

    void Awake()
    {
        instance = this;
    }

    public void OneBeat()
    {
        FreshBeat?.Invoke();
    }

    public void Down(Direction d, int i)
    {
        KeyDown?.Invoke(d, i);
    }

    public void Up(Direction d, int i)
    {
        KeyUp?.Invoke(d, i);
    }

    public void Sync(Direction d, int i)
    {
        Synchro?.Invoke(d, i);
    }

    public void StartTheFight()
    {
        NewGame?.Invoke();
    }

    public void StartChoosing()
    {
        NextChoose?.Invoke();
    }

    public void EndingChoose()
    {
        EndChoose?.Invoke();
    }

    public void InteractWithMenu()
    {
        InteractMenu?.Invoke();
    }

    public void EndingAttack()
    {
        EndAttack?.Invoke();
    }

    public void EndingGameOver()
    {
        EndGameOver?.Invoke();
    }

    public void LostMatch(Health h)
    {
        EndMatch?.Invoke(h);
    }
}
