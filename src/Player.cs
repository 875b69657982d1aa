/*
 * Moves a player's body and opens its terminal. Stick input sets the horizontal speed and keeps
 * the vertical one, a jump sets the vertical speed, and the bumper switches between Hacking and
 * Platforming.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public enum PlayerState
    {
        Platforming,
        Hacking,
        EndGame
    }

    public int playerN;
    public PlayerState playerState;
    public TerminalUI terminal;
    public float moveSpeed = 5;
    public float jumpSpeed = 10;

    private Rigidbody2D body;

    void Awake ()
    {
        // A Rigidbody2D must already be on the object.
        body = GetComponent<Rigidbody2D> ();
    }

    public void SetDirectionalInput (Vector2 input)
    {
        // x=-0.5 gives -2.5 with the default moveSpeed of 5.
        body.velocity = new Vector2 (input.x * moveSpeed, body.velocity.y);
    }

    public void OnActionButtonDown ()
    {
        body.velocity = new Vector2 (body.velocity.x, jumpSpeed);
    }

    public void OnActionComputer ()
    {
        terminal.isOpen = !terminal.isOpen;
        terminal.setState (terminal.isOpen ? 2 : 0);
    }

    public void OnActionRightBumperDown ()
    {
        playerState = PlayerState.Hacking;
        terminal.isOpen = true;
        terminal.setState (2);
    }

    public void OnActionRightBumperUp ()
    {
        playerState = PlayerState.Platforming;
        terminal.isOpen = false;
        terminal.setState (0);
    }
}
