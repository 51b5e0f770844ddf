/*
 * Swaps the scene skybox to the material at the Dropdown's selected index and resets its rotation
 * to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

public class SkyboxChanger : MonoBehaviour
{
    public Material[] Skyboxes;

    private Dropdown _dropdown;

    public void Awake()
    {
        _dropdown = GetComponent<Dropdown>();

    }

    public void ChangeSkybox()
    {
        RenderSettings.skybox = Skyboxes[_dropdown.value];
        RenderSettings.skybox.SetFloat("_Rotation", 0);
    }
}
