/*
 * Deactivates its game object once timeActive seconds have passed after Awake. The countdown runs
 * only while isAwake is true, and it stops once the remaining time drops below zero.
 */
using UnityEngine;

public class TemporaryObject : MonoBehaviour
{
    public float timeActive;
    float currentTimeActive;

    public bool isAwake;

    private void Awake()
    {
        isAwake = true;
        currentTimeActive = timeActive;
    }

    private void Update()
    {
        if (isAwake)
        {
            currentTimeActive -= Time.deltaTime;
            if (currentTimeActive < 0)
            {
                isAwake=false;
                gameObject.SetActive(false);
            }
        }
    }
}
