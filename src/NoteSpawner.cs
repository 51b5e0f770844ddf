/*
 * Creates an arrow note under child location of player i's spawner (i is 1-based), tags it with i,
 * and returns it, or null without a prefab.
 */
using UnityEngine;

public class NoteSpawner : MonoBehaviour
{

    public GameObject arrow;
    public int location;
    public NoteObject SpawnNote(int i)
    {
        if (arrow)
        {
            GameObject note = Instantiate(arrow, GameManager.instance.spawnManager.spawners[i - 1].gameObject.transform.GetChild(location));
            note.GetComponent<NoteObject>().SetID(i);
            return note.GetComponent<NoteObject>();
        }
        return null;
    }

}
