/*
 * Turns keyboard input into EventManager Down and Up calls and starts the game. Arrow keys feed
 * player ID 2 and W/A/S/D feed ID 1, each key handled on its own. StartGame asks EventManager to
 * start the fight, and the NewGame response hides the start button.
 */
using UnityEngine;

public class ButtonManager : MonoBehaviour
{
    public GameObject startButton;

    private void Start()
    {
        EventManager.instance.NewGame += StartGameResponse;
    }

    public void StartGame()
    {
        // The start button itself is hidden only when EventManager raises NewGame, which
        // StartGameResponse handles.
        EventManager.instance.StartTheFight();
    }

    public void StartGameResponse()
    {
        // The null check lets a scene run without a start button.
        if (startButton != null)
        {
            startButton.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //player 1
        //left
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // Within one key, else-if means a frame with both a press and a release reports only
            // Down. The keys use separate if blocks, so several can change in the same frame.
            EventManager.instance.Down(Direction.LEFT, 2);
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            EventManager.instance.Up(Direction.LEFT, 2);
        }
        //right
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            EventManager.instance.Down(Direction.RIGHT, 2);
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            EventManager.instance.Up(Direction.RIGHT, 2);
        }
        //down
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            EventManager.instance.Down(Direction.DOWN, 2);
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            EventManager.instance.Up(Direction.DOWN, 2);
        }
        //up
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            EventManager.instance.Down(Direction.UP, 2);
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            EventManager.instance.Up(Direction.UP, 2);
        }

        //player 2
        //left
        if (Input.GetKeyDown(KeyCode.A))
        {
            // IDs here must match ButtonController.iD, and SpawnManager reads spawners[i-1], so ID
            // 1 is the first spawner.
            EventManager.instance.Down(Direction.LEFT, 1);
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            EventManager.instance.Up(Direction.LEFT, 1);
        }
        //right
        if (Input.GetKeyDown(KeyCode.D))
        {
            EventManager.instance.Down(Direction.RIGHT, 1);
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            EventManager.instance.Up(Direction.RIGHT, 1);
        }
        //down
        if (Input.GetKeyDown(KeyCode.S))
        {
            EventManager.instance.Down(Direction.DOWN, 1);
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            EventManager.instance.Up(Direction.DOWN, 1);
        }
        //up
        if (Input.GetKeyDown(KeyCode.W))
        {
            EventManager.instance.Down(Direction.UP, 1);
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            EventManager.instance.Up(Direction.UP, 1);
        }
    }
}
