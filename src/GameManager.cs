/*
 * Runs the beat-timed game loop and the scoring. Update adds frame time to two counters: the
 * half-period one calls EventManager's OneBeat, and the full-period one advances beatCounter and
 * steps a state machine through menu, choosing, attacking, celebrating and game over, raising
 * EventManager calls at each boundary. Note hits add score scaled by the multiplier and damage the
 * hot seat's Health. The two Health seats swap after each round the hot seat survives.
 */
using UnityEngine;
using UnityEngine.UI;

public enum Difficulty
{
    easy, medium, hard
};

/// <summary>
/// Notes compare their directionToPress against the Direction carried by a key event.
/// </summary>
public enum Direction
{
    UP, DOWN, LEFT, RIGHT
}

/// <summary>
/// Each phase lasts a fixed number of counted beats in Update before moving on.
/// </summary>
public enum GameState
{
    MainMenu, ChoosingPhase, AttackingPhase, CelebratingPhase, GameOverPhase
}

public class GameManager : MonoBehaviour
{
    public bool playersturn;
    public Difficulty diff;
    public float difficulty;
    public AudioSource music, menuMusic, cheer;
    public AudioSource startSound;
    public bool startPlaying;
    /// <summary>
    /// Entered in the Inspector as beats per minute and converted once in Start, after which
    /// 1/beatTempo is the length of one counted beat in seconds.
    /// </summary>
    public float beatTempo;
    public int beatCounter;
    public int barCounter;

    /// <summary>
    /// Seconds since the last counted beat and since the last half-period tick. Each is reduced by
    /// one period rather than zeroed, so leftover time carries into the next beat.
    /// </summary>
    public float timeCounter;
    public float miniTimeCounter;

    public GameState curState;
    public SpawnManager spawnManager;

    public int currentScore;
    public int scorePerNote;
    public int currentMultiplier;
    public int multiplierTracker;

    public Text scoreText, multiplierText;

    /// <summary>
    /// The hot seat takes damage from note hits and cries after a round. The cold seat celebrates
    /// and is passed to spawnManager.Activate.
    /// </summary>
    public Health currentHotSeat;
    public Health currentColdSeat;

    public bool startButtonPushed;
    public static GameManager instance;

    void Awake()
    {
        // Set in Awake so it is ready before any Start or Update elsewhere reads it.
        instance = this;
        beatCounter = 0;
        timeCounter = 0;
        miniTimeCounter = 0;
        startButtonPushed = false;
    }
    void Start()
    {
        // A value of 120 becomes (120/60)*0.5 = 1, so a counted beat lasts 1 s and the half-period
        // tick fires every 0.5 s.
        beatTempo = (beatTempo / 60.0f) * 0.5f;
        scorePerNote = 100;
        currentMultiplier = 1;
        scoreText.text = "Score: 0";
        multiplierText.text = "Multiplier: 1";
        menuMusic.Play();
    }

    // Update is called once per frame
    void Update()
    {
        timeCounter += Time.deltaTime;

        miniTimeCounter += Time.deltaTime;

        // Only one tick per frame, so after a long frame the surplus time is used up over later
        // frames.
        if (instance.miniTimeCounter >= (1f / (instance.beatTempo*2f)))
        {
            EventManager.instance.OneBeat();
            instance.miniTimeCounter -= (1f / (instance.beatTempo * 2f));
        }

        // As with the tick, at most one counted beat is handled per frame, and each state checks
        // its threshold right after the increment.
        if (timeCounter >= (1f / instance.beatTempo))
        {

            instance.beatCounter++;

            switch (instance.curState)
            {
                case GameState.GameOverPhase:
                    // After 4 beats the game returns to the menu with full health and full bars.
                    // Seats are swapped unless the cold seat's iDOne is already 1.
                    if (instance.beatCounter >= (4))
                    {
                        EventManager.instance.EndingGameOver();
                        instance.curState = GameState.MainMenu;
                        menuMusic.Play();
                        music.Stop();
                        beatCounter = 0;

                        timeCounter = 0;

                        miniTimeCounter = 0;
                        startButtonPushed = false;
                        currentHotSeat.curHealth = currentHotSeat.OGhealth;
                        currentColdSeat.curHealth = currentColdSeat.OGhealth;
                        currentHotSeat.healthbar.value = 1f;
                        currentColdSeat.healthbar.value = 1f;

                        
                        if (currentColdSeat.iDOne != 1)
                        {
                            SwapSeats();
                        }
                        instance.beatCounter = 0;
                    }
                    break;

                // ============================================================ Main Menu
                case GameState.MainMenu:
                    // Start is only acted on at a 4-beat boundary, so a press waits for the
                    // current bar to end.
                    if (instance.beatCounter >= (4))
                    {
                        if (startButtonPushed)
                        {
                        
                        playersturn = true;
                            instance.curState = GameState.ChoosingPhase;
                            barCounter = 0;
                            EventManager.instance.StartTheFight();
                            menuMusic.Stop();
                        music.Play();
                        }

                        instance.beatCounter = 0;
                    }
                    break;
                // ============================================================ Choosing Phase
                case GameState.ChoosingPhase:                    
                        // Beat 1 does nothing, beats 2 and 3 each call InteractWithMenu, and beat
                        // 4 calls EndingChoose and starts the attack.
                        if (instance.beatCounter >= (4))
                        {
                            EventManager.instance.EndingChoose();
                            instance.curState = GameState.AttackingPhase;
                            instance.beatCounter = 0;
                        }
                        else if (instance.beatCounter >= 2)
                        {
                            EventManager.instance.InteractWithMenu();
                        }

                    break;
                // ============================================================ Attacking Phase
                case GameState.AttackingPhase:

                        // The attack lasts 12 counted beats. Score and multiplier are then reset
                        // for the next round, and barCounter counts finished attacks.
                        if (instance.beatCounter >= (12))
                        {
                            EventManager.instance.EndingAttack();
                        barCounter+=1;
                        instance.curState = GameState.CelebratingPhase;

                            currentScore = 0;
                            currentMultiplier = 1;
                            scoreText.text = "Score: " + currentScore;
                            multiplierText.text = "Multiplier: " + currentMultiplier;
                            cheer.Play();
                            instance.beatCounter = 0;
                        }
                    break;
                // ============================================================ Celebrate Phase
                case GameState.CelebratingPhase:

                    // This plays on every counted beat of the phase, including the fourth.
                    currentColdSeat.celebrate.Play();

                    if (instance.beatCounter >= (4))
                    {
                        // Beat 4 settles the round: a hot seat at zero or below health loses the
                        // match; otherwise the seats swap and choosing starts again.
                        currentHotSeat.cry.Play();
                        

                        //jump to new state if health gets to zero or below for hot seat

                        if (currentHotSeat.curHealth <= 0)
                        {
                            EventManager.instance.LostMatch(currentHotSeat);
                            instance.curState = GameState.GameOverPhase;
                        }else
                        {
                            EventManager.instance.StartChoosing();
                            
                            SwapSeats();
                            instance.curState = GameState.ChoosingPhase;

                        }


                        instance.beatCounter = 0;
                    }

                    else if (instance.beatCounter < (3))
                    {
                        if (instance.beatCounter >= 2){}
                        else if (instance.beatCounter >= 1)
                        {
                            // Damage is applied on beat 1 only; beats 2 and 3 do nothing.
                            currentHotSeat.CalculateDamage();
                        }

                    }

                    break;
            }
            
            // In the game-over reset timeCounter was just zeroed, so it becomes minus one period
            // here and the next counted beat comes two periods later.
            instance.timeCounter -= (1f / instance.beatTempo);
        }

        // Refreshed every frame, so NoteMissed's reset of the multiplier shows up without updating
        // the text itself.
        multiplierText.text = "Multiplier: " + currentMultiplier;
    }

    public void SetMode(int i)
    {
    }

    /// <summary>
    /// All three hit grades score and damage the same through NoteHit.
    /// </summary>
    public void NormalHit()
    {
        NoteHit();
    }

    public void GoodHit()
    {
        NoteHit();
    }

    public void PerfectHit()
    {
        NoteHit();
    }

    public void SetDifficulty(Difficulty difficult)
    {
        diff = difficult;
    // Spawning is started for the cold seat at the chosen difficulty.
    spawnManager.Activate(currentColdSeat, diff);
    }

    public void NoteHit()
    {
        // With scorePerNote 100 and multiplier 1, a hit adds 100 points and deals 100 damage; at
        // multiplier 3 both become 300.
        currentScore += scorePerNote * currentMultiplier;
        scoreText.text = "Score: " + currentScore;

        currentHotSeat.TakeDamage(scorePerNote * currentMultiplier);
    }

    public void SwapSeats()
    {
        // playersturn flips on every swap, including the one in the game-over reset.
        playersturn = !playersturn;
        
        Health temp = currentHotSeat;
        currentHotSeat = currentColdSeat;
        currentColdSeat = temp;
    }

    public void NoteMissed()
    {
        Debug.Log("note missed ");
        currentMultiplier = 1;
    }
}
