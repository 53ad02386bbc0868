/*
 * Once FadeIn is called, moves the object toward targetLocation by speed units each physics step;
 * nothing clears the flag afterwards.
 */
using UnityEngine;

public class BlackFadeIn : MonoBehaviour
{
    public Vector3 targetLocation;
    public float speed;
    bool fadeIn;
    void Start()
    {
        
    }

    // FixedUpdate is called once per physics step
    public void FixedUpdate()
    {
        if(fadeIn)
        {
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetLocation, speed);
        }
    }
    public void FadeIn()
    {
        fadeIn = true;
    }
}
