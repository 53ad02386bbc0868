/*
 * Moves the overworld player from Input System callbacks. Move stores the latest input vector, and
 * FixedUpdate turns it into a Rigidbody2D velocity scaled by Speed on each physics step. Pause
 * toggles the pause menu and freezes or restores the time scale. It shares isPaused with the
 * menu's continue button.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerOverworldInput : MonoBehaviour
{
    public float Speed;


    float horizontalMovement;
    float verticalMovement;
    public Vector2 currentVelocity;

    public bool isPaused;
    public GameObject pauseMenu;

    public void Start()
    {
        currentVelocity = GetComponent<Rigidbody2D>().velocity;
    }
    public void FixedUpdate()
    {
        currentVelocity.x = Speed*horizontalMovement;
        currentVelocity.y = Speed*verticalMovement;

        // The velocity is replaced outright each step, so a zero input vector stops the player at
        // once.
        GetComponent<Rigidbody2D>().velocity = new Vector2(currentVelocity.x, currentVelocity.y);
    }
    public void Move(InputAction.CallbackContext context)
    {
        horizontalMovement = context.ReadValue<Vector2>().x;
        verticalMovement = context.ReadValue<Vector2>().y;
    }
    public void Pause(InputAction.CallbackContext context)
    {
        //the action calls back when started, performed and canceled; a press toggles once
        if(!context.performed)
        {
            return;
        }
        if(!isPaused)
        {
            isPaused=true;
            pauseMenu.SetActive(true);
            // While the time scale is zero, FixedUpdate is not called, so no movement is applied
            // during the pause.
            Time.timeScale = 0;
        }
        else
        {
            isPaused=false;
            pauseMenu.SetActive(false);
            Time.timeScale = 1;
        }
        
    }

}
