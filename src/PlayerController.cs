/*
 * Turns one controller's InControl actions into game commands each frame, choosing the handler
 * from the GameManager's game state and, during play, from the bound Player's state. The object
 * survives scene loads, and Awake caches the GameManager for Update to read. BindPlayer links the
 * Player whose playerN matches this one, so it must run after those Player objects exist. Actions
 * must be assigned before the menu, game or end states, because those handlers read it without a
 * null check. This slot lives in the GameManager's player array at index playerN - 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InControl;

public class PlayerController : MonoBehaviour
{
    private GameManager gameManager;
    private Player[] players;

    private PlayerActions actions;

    public int playerN;
    public Player player;
    public PlayerActions Actions
        {
            get { return actions; }
            set { actions = value; }
        }

    public Vector2 directionalInput;

    public void Awake ()
    {
        DontDestroyOnLoad (this);
        gameManager = GameManager.Get ();
    }

    void OnDestroy ()
    {
        // A playerN of 0 or below means no slot is assigned, and the guard prevents reading index
        // -1; the Get check skips the update when no manager is left.
        if (GameManager.Get () && playerN > 0)
        {
            GameManager.Get ().player[playerN - 1].state = GameManager.PlayerState.Disconnected;
        }
    }

    public void BindPlayer ()
    {
        players = FindObjectsOfType <Player> ();
        // If several Players share the number, the last one found wins; if none match, player
        // keeps its previous value.
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].playerN == playerN)
            {
                player = players[i];
            }
        }
    }

    private void Update ()
    {
        // player input management based on game state.
        switch (gameManager.gameState)
        {
            case GameManager.GameState.WaitingToStart:
                {
                    break;
                }
            case GameManager.GameState.MainMenu:
                {
                    InMainMenu ();
                    break;
                }
            case GameManager.GameState.InGame:
                {
                    InGame ();
                    break;
                }
            case GameManager.GameState.EndGame:
                {
                    // Player may be unbound here, yet end-game input is still read below.
                    if (player)
                    {
                        player.playerState = Player.PlayerState.EndGame;
                    }
                    EndGame ();
                    break;
                }
        }
    }

    private void InGame ()
    {
        // if player is null just ignore to avoid errors. Should not happen, but can in some instances.
        if (!player)
        {
            return;
        }

        // player input management based on player state.
        switch (player.playerState)
        {
            case Player.PlayerState.Platforming:
                {
                    Platforming ();
                    break;
                }
            case Player.PlayerState.Hacking:
                {
                    Hacking ();
                    break;
                }
        }
    }

    private void EndGame ()
    {
        // Action1 is checked first, so if both buttons are pressed in the same frame the game only
        // restarts.
        if (actions.Action1.WasPressed)
        {
            GameManager.Get ().RestartGame ();
        }
        else if (actions.Action3.WasPressed)
        {
            GameManager.Get ().ReturnToMainTitle ();
        }
    }

    private void InMainMenu ()
    {
        // Pressing Action1 marks this slot Ready in the menu, and the inner check skips the write
        // when it is already Ready.
        if (playerN > 0 && actions.Action1.WasPressed)
        {
            if (gameManager.player[playerN - 1].state != GameManager.PlayerState.Ready)
            {
                gameManager.player[playerN - 1].state = GameManager.PlayerState.Ready;
            }
        }
    }

    private void Platforming ()
    {
        directionalInput = actions.Move.Value;
        // Stick values beyond ±0.95 snap to full deflection: 0.97 becomes 1, while 0.9 is passed
        // through unchanged.
        if (directionalInput.x > 0.95)
        {
            directionalInput.x = 1;
        }
        if (directionalInput.x < -0.95)
        {
            directionalInput.x = -1;
        }
        if (directionalInput.y > 0.95)
        {
            directionalInput.y = 1;
        }
        if (directionalInput.y < -0.95)
        {
            directionalInput.y = -1;
        }

        player.SetDirectionalInput (directionalInput);

        if (actions.Action1.WasPressed)
        {
            player.OnActionComputer ();
        }
        if (actions.Action3.WasPressed)
        {
            player.OnActionButtonDown ();
        }
        if (actions.ActionBumperRight.WasPressed)
        {
            player.OnActionRightBumperDown ();
        }
    }

    private void Hacking ()
    {
        // In hacking mode the face buttons map to hack buttons 1 to 4, and this controller is
        // passed along with each press.
        if (actions.ActionBumperRight.WasReleased)
        {
            player.OnActionRightBumperUp ();
        }

        if (actions.Action1.WasPressed)
        {
            player.terminal.PressHackButton (1, this);
        }
        if (actions.Action2.WasPressed)
        {
            player.terminal.PressHackButton (2, this);
        }
        if (actions.Action3.WasPressed)
        {
            player.terminal.PressHackButton (3, this);
        }
        if (actions.Action4.WasPressed)
        {
            player.terminal.PressHackButton (4, this);
        }
    }

    public void VibrateError()
    {
        // An error gives a short, strong pulse, full force for 0.2 seconds; damage gives a softer,
        // longer one, half force for 1 second.
        StartCoroutine (Rumble(Actions.Device, 1.0f, 0.2f));
    }
    public void VibrateDamage ()
    {
        StartCoroutine (Rumble (Actions.Device, 0.5f, 1.0f));
    }

    IEnumerator Rumble (InputDevice inputDevice, float force, float time)
    {
        inputDevice.Vibrate (force);
        yield return new WaitForSeconds (time);
        inputDevice.StopVibration ();
        yield return null;
    }
}
