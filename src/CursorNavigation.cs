/*
 * Runs the difficulty menu. During the choosing phase on the player's turn, Up/Down arrows move a
 * cursor text and bold the current item, and Return marks it with a trailing " *". On EndChoose
 * the marked index sets easy, medium or hard in GameManager, and NextChoose restores cursor, text
 * and index. On the AI's turn, InteractMenu scrolls to the last item and selects it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CursorNavigation : MonoBehaviour
{
    public Text[] navItems;
    public float jumpDis;

    Text currentText;
    int index;

    Text cursor;
    Vector3 ogCursor;

    Text selectedText;
    int storedIndex;

    void Start()
    {
        EventManager.instance.EndChoose += SelectMode;
        EventManager.instance.NextChoose += ResetSelect;

        EventManager.instance.InteractMenu += AIScroll;

        cursor = GetComponent<Text>();
        ogCursor = cursor.rectTransform.localPosition;
        currentText = navItems[index];
        currentText.fontStyle = FontStyle.Bold;
    }

    void MoveUp()
    {
        // MoveUp shifts the cursor by -jumpDis in local y and MoveDown by +jumpDis, so the sign of
        // jumpDis must match how the items are laid out.
        cursor.rectTransform.localPosition = cursor.rectTransform.localPosition - new Vector3(0, jumpDis, 0);
        currentText.fontStyle = FontStyle.Normal;
        // Callers keep index in range: Update checks against 0 and Length-1, and Scroll moves down
        // only while below its target.
        index--;
        currentText = navItems[index];
        currentText.fontStyle = FontStyle.Bold;
    }
    void MoveDown()
    {
        cursor.rectTransform.localPosition = cursor.rectTransform.localPosition + new Vector3(0, jumpDis, 0);
        currentText.fontStyle = FontStyle.Normal;
        index++;
        currentText = navItems[index];
        currentText.fontStyle = FontStyle.Bold;
    }

    void Select()
    {
        if (selectedText != null)
        {
            // This strips the two characters " *" added below, so only one item carries the mark
            // at a time.
            selectedText.text = selectedText.text.Remove(selectedText.text.Length - 2);
        }

        // SelectMode reads storedIndex, not index. It stays 0 when nothing is selected, which maps
        // to easy.
        storedIndex = index;
        currentText = navItems[index];
        currentText.text = currentText.text + " *";
        selectedText = currentText;
    }

    void Update()
    {
        if (GameManager.instance.curState == GameState.ChoosingPhase)
        {
            if (GameManager.instance.playersturn)
            {
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    if (index > 0)
                    {
                        MoveUp();
                    }
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    if (index < navItems.Length - 1)
                    {
                        MoveDown();
                    }
                }
                else if (Input.GetKeyDown(KeyCode.Return))
                {
                    Select();
                }
            }
        }
    }

    void SelectMode()
    {
        // Indexes 0, 1 and 2 map to easy, medium and hard; any other stored index leaves the
        // difficulty unchanged.
        if (storedIndex == 0)
        {
            GameManager.instance.SetDifficulty(Difficulty.easy);
        }
        else if(storedIndex == 1)
        {
            GameManager.instance.SetDifficulty(Difficulty.medium);
        }
        else if (storedIndex == 2)
        {
            GameManager.instance.SetDifficulty(Difficulty.hard);
        }
    }

    void ResetSelect()
    {
        cursor.rectTransform.localPosition = ogCursor;
        if (selectedText != null)
        {
            selectedText.text = selectedText.text.Remove(selectedText.text.Length - 2);
            selectedText = null;
        }

        for (int i = 0; i < navItems.Length; i++)
        {
            navItems[i].fontStyle = FontStyle.Normal;
        }

        index = 0;
        storedIndex = 0;
        // index and currentText must move together, because MoveUp and MoveDown unbold currentText
        // before they change index.
        currentText = navItems[0];
        currentText.fontStyle = FontStyle.Bold;
    }

    void AIScroll()
    {
        if (!GameManager.instance.playersturn)
        {
            int destination = Random.Range(0, navItems.Length - 1);
            destination = navItems.Length - 1;
            StartCoroutine(Scroll(destination));
        }
    }

    IEnumerator Scroll(int dest)
    {
        // Moves only downward, one step every 0.5 s, so it ends only if index starts at or below
        // dest; ResetSelect sets index to 0. InteractMenu comes twice, so another scroll may have
        // moved the cursor during the wait.
        while (index != dest)
        {
            yield return new WaitForSeconds(.5f);
            if (index < dest)
            {
                MoveDown();
            }
        }

        Select();
    }
}
