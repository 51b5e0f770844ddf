using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Spawner : MonoBehaviour
{

    float counter;
	public bool activate;
	int arrowIndex;
	public NoteSpawner[] spawners = new NoteSpawner[4];
	public int spawnID;
    
	
	public DanceSequence DanceSequence;
    public Queue<NoteObject> currentNotes;

    void Awake()
    {
        counter = 0;
		arrowIndex = 0;
        currentNotes = new Queue<NoteObject>();
    }

    // Start is called before the first frame update
    void Start()
    {
		EventManager.instance.EndChoose += this.ResetArrowIndex;
    }
	
	private void ResetArrowIndex()
	{
		arrowIndex = 0;
	}

    // Update is called once per frame
    void Update()
    {
        
        try
        {
            // Peek throws on an empty queue, and the catch below swallows that case. Only the
            // front note is checked, one per frame; a destroyed (hit) note is dropped too.
            if (currentNotes.Peek())
            {
                if (currentNotes.Peek().missed)
                {
                    currentNotes.Dequeue();
                }
            }
            else
            {
                currentNotes.Dequeue();
            }
        }
        catch (InvalidOperationException) { };

            if (DanceSequence)
			{
				// arrowIndex is the next arrow in the sequence. It goes back to 0 when choosing
				// ends, so the sequence can replay.
				if(arrowIndex < DanceSequence.playerArrows.Length)
				{
					// The spawn interval is the clock step times spawnRate. For example, a rate of
					// 1.0 with spawnRate 0.5 spawns every 0.5 seconds.
					if (counter >= (1f / GameManager.instance.beatTempo * DanceSequence.spawnRate))
					{
						currentNotes.Enqueue(DanceSequence.playerArrows[arrowIndex].GetComponent<NoteSpawner>().SpawnNote(spawnID));
						arrowIndex++;
						counter -= (1f / GameManager.instance.beatTempo * DanceSequence.spawnRate);
					}
					counter += Time.deltaTime;
				}
			}
    }
}
