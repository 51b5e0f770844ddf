/*
 * Additively loads the two scenes named in the inspector at Start, keeping the current scene
 * loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScenes : MonoBehaviour
{

    [SerializeField]
    private string scene1;
    [SerializeField]
    private string scene2;

    private void Start()
    {
        SceneManager.LoadScene(scene1, LoadSceneMode.Additive);
        SceneManager.LoadScene(scene2, LoadSceneMode.Additive);
    }

}
