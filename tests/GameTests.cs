/*
 * Drives Program.Frame with input lines and checks the printed summaries; the constructor rebuilds
 * the scene before each test. Run splits frames at ';' and returns the last summary, and Pad1
 * keeps the first pad's part. Start attaches pads 1 and 2, readies both and leaves frames for the
 * round to begin.
 */
using System.Linq;
using Xunit;

// One class: the tests share the scene, so none runs in parallel.
public class GameTests
{
    // Frames split at ';'.
    private const string Start = "+1;+2;1:A 2:A;;";

    public GameTests ()
    {
        Program.Build ();
    }

    /// <summary>
    /// ToArray makes every frame run before Last takes the final summary.
    /// </summary>
    private static string Run (string frames) => frames.Split (';').Select (Program.Frame).ToArray ().Last ();

    private static string Pad1 (string frames) => Run (frames).Split (" | ")[1];

    // Pad 1 types each object's sequence.
    private static string Hack (params int[] objects) => Run (string.Concat (objects.Select (i => "1:RB"
        + string.Concat (Program.house.hackableObjects[i].sequence.sequence.Select (code => ";1:RB 1:" + "ABXY"[code - 1] + ";1:RB")) + ";;")));

    private static TerminalUI Terminal1 => UnityEngine.Object.FindObjectsOfType<TerminalUI> ()[0];

    [Fact]
    public void HealthBarScalesAndCaps ()
    {
        // The width of 500 scales to 250 at half health and stays 500 above full health.
        Assert.Contains ("bar=(250, 40)", Run ("health=50"));
        Assert.Contains ("bar=(500, 40)", Run ("health=150"));
    }

    [Fact]
    public void PadsJoinAndLeaveSlots ()
    {
        Assert.StartsWith ("WaitingToStart", Run (""));
        Assert.StartsWith ("MainMenu Connected Connected Disconnected", Run ("+1;+2"));
        Assert.StartsWith ("MainMenu Disconnected Connected", Run ("-1"));
        // The new pad takes slot 1, the first free one, not slot 3.
        Assert.StartsWith ("MainMenu Connected Connected", Run ("+3"));
    }

    [Fact]
    public void ReadySlotsStartTheRound ()
    {
        // Slot 2 is still Connected, so the round waits.
        Assert.StartsWith ("MainMenu Ready Connected", Run ("+1;+2;1:A;;1:A;"));
        Assert.Matches ("^InGame Ready Ready .* Platforming .* Platforming", Run ("2:A;"));
    }

    [Fact]
    public void PlatformingMovesJumpsOpensAndHacks ()
    {
        Assert.StartsWith ("pad1 rumble=0 Platforming v=(5, 0) State=0", Pad1 (Start + "1:x=0.97"));
        // -0.5 times moveSpeed 5 gives -2.5, A jumps to 10, and the terminal is open.
        Assert.Contains ("v=(-2.5, 10) State=2", Pad1 ("1:x=-0.5 1:X 1:A"));
        Assert.Contains ("State=0", Pad1 (";1:A"));
        Assert.Contains ("Hacking", Pad1 (";1:RB"));
    }

    [Fact]
    public void TerminalShowsRowsThenPresses ()
    {
        Run (Start);
        // Hack(0) types the TV's codes 1,2 as 1:RB;1:RB 1:A;1:RB;1:RB 1:B;1:RB;; so each button is
        // a fresh press while RB stays held.
        Hack (0);
        Assert.EndsWith ("State=2 rows=Fridge:XAY,Lamp:BB field=", Pad1 ("1:A"));
        Assert.Equal (0, Terminal1.sequenceCanvasGroup.alpha);
        Assert.EndsWith ("field=*", Pad1 (";1:RB;1:RB 1:X"));
        Assert.Equal (0, Terminal1.rowsCanvasGroup.alpha);
    }

    [Fact]
    public void HackingMatchesSequencesAndRumbles ()
    {
        Assert.EndsWith ("Hacking v=(0, 0) State=2 rows=TV:AB,Fridge:XAY,Lamp:BB field=*", Pad1 (Start + "1:RB;1:RB 1:A"));
        // B completes the TV's AB: the terminal closes, pad 2 rumbles at 0.5 and the TV's sequence
        // grows to three.
        Assert.Matches ("pad1 rumble=0 Hacking .* State=0 .* pad2 rumble=0.5 ", Run ("1:RB 1:B"));
        Assert.Equal (3, Program.house.hackableObjects[0].sequence.sequence.Count);
        // Longer than the Lamp's sequence.
        Assert.StartsWith ("pad1 rumble=1 Hacking", Pad1 (";1:RB;1:RB 1:X;1:RB 1:A;1:RB 1:X"));
        Assert.StartsWith ("pad1 rumble=1 Platforming", Pad1 (""));
        Assert.StartsWith ("pad1 rumble=0", Pad1 (""));
    }

    [Fact]
    public void HackedHouseEndsTheRound ()
    {
        // The Fridge before the TV.
        Run (Start + "+3");
        Hack (1, 0, 2);
        Assert.Matches ("^EndGame .* EndGame", Run (""));
        Assert.Equal (1, Terminal1.ValidateHackingInput ([4]));
        Assert.Matches ("^InGame Ready Ready .* Platforming", Run ("3:A;"));
        Assert.DoesNotContain (Program.house.hackableObjects, h => h.isAttacked);
        Hack (0, 1, 2);
        // In EndGame, X returns to the menu with the Ready slots back at Connected.
        Assert.StartsWith ("MainMenu Connected Connected", Run ("1:X"));
    }
}
