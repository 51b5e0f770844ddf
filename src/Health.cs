/*
 * Tracks one side's health and eases a slider toward it. TakeDamage lowers curHealth.
 * CalculateDamage turns curHealth into a 0–1 fraction of OGhealth and starts the easing in Update.
 * SpawnManager.Activate matches iDOne and iDTwo against spawner IDs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    public int iDOne;
    public int iDTwo;

    public Slider healthbar;
    public int OGhealth;
    public int curHealth;

    float newHealth;
    bool lerpTime;
    float lerpProgress;

    public AudioSource celebrate;
    public AudioSource cry;

    void Start()
    {
        healthbar.value = 1f;
        curHealth = OGhealth;
        lerpTime = false;
        if (celebrate == null)
        {
            // When no sources are assigned, both sounds fall back to the same AudioSource.
            celebrate = GetComponent<AudioSource>();
        }
        if (cry == null)
        {
            cry = GetComponent<AudioSource>();
        }
    }

    void Update()
    {
        if (lerpTime == true)
        {
            // lerpProgress grows by deltaTime from 0, so the bar eases for about one second, then
            // resets for the next hit.
            healthbar.value = Mathf.Lerp(healthbar.value, newHealth, lerpProgress);
            lerpProgress += Time.deltaTime;
            if (lerpProgress >= 1)
            {
                lerpTime = false;
                lerpProgress = 0;
            }
        }
    }

    public void TakeDamage(int damage)
    {
        curHealth -= damage;
    }

    public void CalculateDamage()
    {
        // The float cast avoids integer division: 30 of 100 gives 0.3, not 0.
        newHealth = (float)curHealth / OGhealth;
        Debug.LogError("health percentage: " + newHealth);
        lerpTime = true;
    }
}
