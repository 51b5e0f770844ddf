/*
 * While toggled on, sets the skybox _Rotation to Time.time times RotationPerSecond each frame, so
 * the angle is absolute, not incremental.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class SkyboxRotator : MonoBehaviour
{

    public float RotationPerSecond = 1f;

    private bool _rotate;

    protected void Update()
    {
        if (_rotate)
            RenderSettings.skybox.SetFloat("_Rotation", Time.time * RotationPerSecond);
    }

    public void ToggleSkyboxRotation()
    {
        _rotate = !_rotate;
    }
}
