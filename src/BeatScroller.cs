using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BeatScroller : MonoBehaviour
{
    /// <summary>
    /// The class holds only this public flag.
    /// </summary>
    public bool hasStarted;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
