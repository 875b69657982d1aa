/*
 * Tracks the game state and four player slots, reached through Get once Awake has run. An attached
 * pad gets a PlayerController with default bindings and takes the first Disconnected slot; a
 * detached pad's controller is destroyed. Update starts the round from MainMenu once some slot is
 * Ready and none is Connected, and ends it when every hackable of a house is attacked.
 */
using System;
using InControl;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        WaitingToStart,
        MainMenu,
        InGame,
        EndGame
    }

    public enum PlayerState
    {
        Disconnected,
        Connected,
        Ready
    }

    [Serializable]
    public class PlayerSlot
    {
        public PlayerState state;
    }

    /// <summary>
    /// Set by Awake; a later GameManager replaces it.
    /// </summary>
    private static GameManager instance;

    public GameState gameState = GameState.WaitingToStart;
    public PlayerSlot[] player = { new PlayerSlot (), new PlayerSlot (), new PlayerSlot (), new PlayerSlot () };

    public static GameManager Get ()
    {
        return instance;
    }

    void Awake ()
    {
        instance = this;
        InputManager.OnDeviceAttached += OnDeviceAttached;
        InputManager.OnDeviceDetached += OnDeviceDetached;
    }

    /// <summary>
    /// Unsubscribing keeps a manager destroyed by Engine.Clear from reacting to later pads.
    /// </summary>
    void OnDestroy ()
    {
        InputManager.OnDeviceAttached -= OnDeviceAttached;
        InputManager.OnDeviceDetached -= OnDeviceDetached;
    }

    // With no slot free, playerN stays 0: no slot.
    void OnDeviceAttached (InputDevice device)
    {
        var controller = new GameObject ("PlayerController").AddComponent<PlayerController> ();
        controller.Actions = PlayerActions.CreateWithDefaultBindings ();
        controller.Actions.Device = device;
        // FindIndex gives -1 when no slot is Disconnected, so playerN becomes 0. After "-1" then
        // "+3", slot 1 is reused.
        controller.playerN = Array.FindIndex (player, p => p.state == PlayerState.Disconnected) + 1;
        if (controller.playerN > 0)
        {
            player[controller.playerN - 1].state = PlayerState.Connected;
        }
        if (gameState == GameState.WaitingToStart)
        {
            gameState = GameState.MainMenu;
        }
    }

    // The PlayerController frees its slot in OnDestroy.
    void OnDeviceDetached (InputDevice device)
    {
        foreach (var controller in FindObjectsOfType<PlayerController> ())
        {
            if (controller.Actions.Device == device)
            {
                Destroy (controller.gameObject);
            }
        }
    }

    void Update ()
    {
        // Disconnected slots do not block: Ready, Ready, Disconnected, Disconnected starts the
        // round, while Ready, Connected waits.
        if (gameState == GameState.MainMenu && Array.Exists (player, p => p.state == PlayerState.Ready) && !Array.Exists (player, p => p.state == PlayerState.Connected))
        {
            foreach (var controller in FindObjectsOfType<PlayerController> ())
            {
                controller.BindPlayer ();
            }
            RestartGame ();
        }
        else if (gameState == GameState.InGame)
        {
            foreach (var house in FindObjectsOfType<House> ())
            {
                // TrueForAll is true for an empty list, so a house with no hackables ends the
                // round at once.
                if (house.hackableObjects.TrueForAll (h => h.isAttacked))
                {
                    gameState = GameState.EndGame;
                }
            }
        }
    }

    /// <summary>
    /// Sequences keep their length; only attack flags, player states and the game state reset.
    /// </summary>
    public void RestartGame ()
    {
        foreach (var hackable in FindObjectsOfType<BaseHackableObject> ())
        {
            hackable.isAttacked = false;
        }
        foreach (var p in FindObjectsOfType<Player> ())
        {
            p.playerState = Player.PlayerState.Platforming;
        }
        gameState = GameState.InGame;
    }

    /// <summary>
    /// Disconnected slots stay as they are.
    /// </summary>
    public void ReturnToMainTitle ()
    {
        foreach (var slot in player)
        {
            if (slot.state == PlayerState.Ready)
            {
                slot.state = PlayerState.Connected;
            }
        }
        gameState = GameState.MainMenu;
    }
}
