using UnityEngine;

/// <summary>
/// Holds the arrows and spawn rate of one dance.
/// </summary>
public class DanceSequence : MonoBehaviour
{
    public GameObject[] playerArrows;
    public float spawnRate;

    // Start is called before the first frame update
    void Start()
    {

    }

}
