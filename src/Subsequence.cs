/*
 * Holds an array of arrow objects and an order index.
 */
using UnityEngine;

public class Subsequence : MonoBehaviour
{

    public GameObject[] arrows;
    public int orderInSequence;
 


}
