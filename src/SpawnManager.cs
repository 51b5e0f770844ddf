/*
 * Loads dance sequences into spawners and judges paired presses. Activate gives the hot seat's
 * spawners sequences and clears the rest. A press outside a syncCutoff window opens a new one and
 * flags a pending miss unless that side's front note matches and is pressed. A same-direction
 * press from another ID inside the window raises the multiplier, capped at 4, and clears the flag.
 * Update reports NoteMissed once when the window expires with the flag set.
 */
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public Spawner[] spawners;
    public DanceManager DancesGameObject;

    public Direction syncDirection;
    public int syncID;
    float syncTimer;
    public float syncCutoff;
    public bool pendingMiss;

    private void Awake()
    {
        syncTimer = 0;
        syncID = 0;
        pendingMiss = false;
    }

    private void Start()
    {
        EventManager.instance.Synchro += SyncCounter;
    }

    public void Activate(Health h, Difficulty d)
    {
        foreach (Spawner s in spawners)
        {
            // Each matching spawner calls GetRandom once, and DanceManager alternates halves, so
            // two matching spawners take a first and second pick in array order.
            if (s.spawnID == h.iDOne || s.spawnID == h.iDTwo)
                s.DanceSequence = DancesGameObject.GetRandom(d);
            else
                s.DanceSequence = null;
        }
    }

    private void Update()
    {
        syncTimer += Time.deltaTime;
        if (syncTimer > syncCutoff && pendingMiss)
        {
            pendingMiss = false;
            GameManager.instance.NoteMissed();
        }
    }

    public void SyncCounter(Direction d, int i)
    {
        if (syncTimer <= syncCutoff)
        {
            if (syncID != i && d.Equals(syncDirection))
            {
                GameManager.instance.currentMultiplier += 1;
                pendingMiss = false;
                if (GameManager.instance.currentMultiplier >= 4)
                {
                    GameManager.instance.currentMultiplier = 4;
                }
                // increase multiplier
            }
        }
        else
        {
            // enter sync timer
            syncTimer = 0;
            syncID = i;
            syncDirection = d;
            try
            {
                // spawners[i-1] assumes IDs start at 1. Any exception in this block, such as an ID
                // out of range, counts as a pending miss.
                if (spawners[i-1].currentNotes.Peek())
                {
                    if (spawners[i - 1].currentNotes.Peek().directionToPress.Equals(d))
                    {
                        if (spawners[i - 1].currentNotes.Peek().pressed)
                        {
                            pendingMiss = false;
                        }
                        else
                        {
                            pendingMiss = true;
                        }
                    }
                    else
                    {
                        pendingMiss = true;
                    }
                }
            }
            catch
            {
                pendingMiss = true;
            }
        }
    }
}
