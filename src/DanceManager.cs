/*
 * Picks dance sequences in pairs from the array for a difficulty. Calls alternate between a first
 * pick at an even index and a second pick at the next odd index, and playerOne tracks which half
 * is due. The even index comes from GameManager.barCounter, with a random even index as the
 * fallback when it runs past the array.
 */
using UnityEngine;

public class DanceManager : MonoBehaviour
{
    public DanceSequence[] easyDances;
    public DanceSequence[] mediumDances;
    public DanceSequence[] hardDances;

    public int playOne;
    public bool playerOne;

    public void Awake()
    {
        playerOne = true;
    }
    public DanceSequence GetRandom(Difficulty d)
    {
        if (playerOne)
        {
            playerOne = false;
            // This rounds barCounter down to even: barCounter 5 gives 5/2 = 2, then 4.
            playOne = GameManager.instance.barCounter / 2;
            playOne *= 2;

            switch (d)
            {
                case Difficulty.easy:
                    if (playOne > easyDances.Length-1)
                    {
                        // Random.Range with int bounds excludes the top, so Length 7 gives 0–6,
                        // and halving then doubling turns that into 0, 2, 4 or 6.
                        playOne = Random.Range(0, easyDances.Length);
                        playOne /= 2;
                        playOne *= 2;
                    }
                    return easyDances[playOne];
                case Difficulty.medium:
                    if (playOne > mediumDances.Length - 1)
                    {
                        playOne = Random.Range(0, mediumDances.Length);
                        playOne /= 2;
                        playOne *= 2;
                    }
                    return mediumDances[playOne];
                case Difficulty.hard:
                    if (playOne > hardDances.Length - 1)
                    {
                        playOne = Random.Range(0, hardDances.Length);
                        playOne /= 2;
                        playOne *= 2;
                    }
                    return hardDances[playOne];
                default:
                    return null;
            }
        }
        else
        {
            playerOne = true;
            playOne += 1;

            switch (d)
            {
                case Difficulty.easy:
                    return easyDances[playOne];
                case Difficulty.medium:
                    return mediumDances[playOne];
                case Difficulty.hard:
                    return hardDances[playOne];
                default:
                    return null;
            }
        }
    }
}
