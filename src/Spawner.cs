using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class Spawner : MonoBehaviour
{

    float counter;
	public bool activate;
	int poo;
	public NoteSpawner[] spawners = new NoteSpawner[4];
	public int spawnID;
    
	
	public DanceSequence DanceSequence;
    public Queue<NoteObject> currentNotes;

    void Awake()
    {
        counter = 0;
		poo = 0;
        currentNotes = new Queue<NoteObject>();
    }

    // Start is called before the first frame update
    void Start()
    {
		EventManager.instance.EndChoose += this.ResetPoo;
    }
	
	private void ResetPoo()
	{
		poo = 0;
	}

    // Update is called once per frame
    void Update()
    {
        
        try
        {
            // Peek throws on an empty queue, and the catch below swallows that case. Only the
            // front note is checked, one per frame; a destroyed (hit) note is dropped too.
            if ((bool)currentNotes.Peek())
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
				// poo indexes the next arrow in the sequence. It goes back to 0 when choosing
				// ends, so the sequence can replay.
				if(poo < DanceSequence.playerArrows.Length)
				{
					// The spawn interval is the clock step times spawnRate. For example, a rate of
					// 1.0 with spawnRate 0.5 spawns every 0.5 seconds.
					if (counter >= (1f / GameManager.instance.beatTempo * DanceSequence.spawnRate))
					{
						currentNotes.Enqueue(DanceSequence.playerArrows[poo].GetComponent<NoteSpawner>().SpawnNote(spawnID));
						poo++;
						counter -= (1f / GameManager.instance.beatTempo * DanceSequence.spawnRate);
					}
					counter += Time.deltaTime;
				}
			}
    }
}
