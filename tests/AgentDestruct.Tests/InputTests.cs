/*
 * Feeds keyboard and pad input through the host and checks what GameInput and Rumble report for
 * it. Each reading depends on the current input mode: fire and steer work only in SpaceBattle
 * mode, four-way moves in Station mode and submit in UI mode. Prompts and rumble follow the device
 * family pressed last, not the one connected last.
 */
using AgentDestruct;
using AgentDestruct.Host;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// Issue 6: the game's input layer (GameInput, Rumble) on keyboard and pad.
public class InputTests
{
    /// <summary>
    /// Queues both stick axes as state events, then runs a frame so the input system applies them
    /// before GameInput is read.
    /// </summary>
    static void Stick(float x, float y = 0f)
    {
        InputSystem.QueueDeltaStateEvent(Gamepad.current.leftStick.x, x);
        InputSystem.QueueDeltaStateEvent(Gamepad.current.leftStick.y, y);
        Engine.Frame();
    }

    [Fact]
    public void FireFiresOnSpaceInSpaceBattleModeOnlyAndNoPressActsOnTheSwitchFrame()
    {
        GameHost host = Bare.Start();
        host.Hold("space");
        // Before any mode is set, Space does not fire, while Enter does submit.
        Assert.False(GameInput.FirePressedThisFrame);
        host.Release("space");
        host.Hold("enter");
        Assert.True(GameInput.SubmitPressedThisFrame);
        // The press that switches the mode is not seen again by the UI.
        GameInput.SetMode(InputMode.SpaceBattle);
        Assert.False(GameInput.SubmitPressedThisFrame);
        host.Release("enter");

        host.Hold("space");
        Assert.True(GameInput.FirePressedThisFrame);
        Engine.Frame();
        // FirePressedThisFrame is true only on the frame of the press; a frame later only FireHeld
        // stays true.
        Assert.False(GameInput.FirePressedThisFrame);
        Assert.True(GameInput.FireHeld);
        host.Release("space");
    }

    [Fact]
    public void SteerComesFromADAndFromThePadStickPastItsDeadZone()
    {
        GameHost host = Bare.Start();
        GameInput.SetMode(InputMode.SpaceBattle);
        host.Hold("a");
        Assert.Equal(-1f, GameInput.Steer);
        host.Release("a");
        host.Hold("d");
        Assert.Equal(1f, GameInput.Steer);
        host.Release("d");

        host.ConnectPad();
        // Dead zone 0.15: the rest of the travel is rescaled to 0..1.
        Stick(-0.575f);
        // Past the 0.15 dead zone the value is rescaled: (0.575 - 0.15) / (1 - 0.15) = 0.5, so
        // -0.575 steers -0.5, while 0.1 lies inside the zone and gives 0.
        Assert.Equal(-0.5f, GameInput.Steer, 3);
        Stick(0.1f);
        Assert.Equal(0f, GameInput.Steer);
        Stick(1f);
        GameInput.SetMode(InputMode.UI);
        // Leaving SpaceBattle mode zeroes steering even with the stick held full right.
        Assert.Equal(0f, GameInput.Steer);
    }

    [Fact]
    public void StationMovesWithWasdSnapsToFourWaysAndPausesOnEscape()
    {
        GameHost host = Bare.Start();
        GameInput.SetMode(InputMode.Station);
        host.Hold("w");
        Assert.Equal(new Vector2Int(0, 1), GameInput.MoveDirection4);
        Assert.Equal(0f, GameInput.Move.x);
        host.Hold("d");
        // Held diagonally, the axis first chosen is kept.
        Assert.Equal(new Vector2Int(0, 1), GameInput.MoveDirection4);
        // Move itself is not snapped: with W and D both held, both of its axes are above 0.5.
        Assert.True(GameInput.Move.x > 0.5f && GameInput.Move.y > 0.5f);
        host.Release("w");
        host.Release("d");
        Assert.Equal(Vector2.zero, GameInput.Move);

        host.Hold("escape");
        Assert.True(GameInput.PausePressedThisFrame);
        host.Release("escape");
    }

    [Fact]
    public void PromptsNameKeysThenPadButtonsAfterAPadPressAndKeysAgainWhenItGoes()
    {
        GameHost host = Bare.Start();
        const string template = "{Fire} fires, {Pause} pauses, {Steer} steers";
        Assert.Equal("[Space] fires, [Escape] pauses, [A]/[D] steers", GameInput.ResolvePrompts(template));

        host.ConnectPad();
        // Connecting the pad alone keeps the keyboard prompts; only a press on the pad switches
        // them.
        Assert.Equal(InputFamily.KeyboardMouse, GameInput.LastUsedFamily);
        host.Press("buttonSouth");
        Assert.Equal("[A] fires, [Menu] pauses, [Left Stick] steers", GameInput.ResolvePrompts(template));

        host.RemovePad();
        Assert.Equal("[Space] fires, [Escape] pauses, [A]/[D] steers", GameInput.ResolvePrompts(template));
    }

    [Fact]
    public void RumbleReachesThePadScaledByTheSettingAndIsSilentOnKeyboard()
    {
        GameHost host = Bare.Start();
        SaveService.RumbleScale = 0.5f;
        host.ConnectPad();
        Gamepad pad = Gamepad.current;
        Rumble.Play(RumbleEvent.ShieldHit);
        Assert.Equal((0f, 0f), (pad.lowFrequencyMotorSpeed, pad.highFrequencyMotorSpeed));

        host.Press("buttonSouth");
        Rumble.Play(RumbleEvent.ShieldHit);
        // With the scale at 0.5 the motors run at 0.25 and 0.15, so the unscaled shield-hit pulse
        // is 0.5 and 0.3.
        Assert.Equal(0.25f, pad.lowFrequencyMotorSpeed, 3);
        Assert.Equal(0.15f, pad.highFrequencyMotorSpeed, 3);
        // The pulse lasts 0.2 s.
        host.Wait(0.3f);
        Assert.Equal((0f, 0f), (pad.lowFrequencyMotorSpeed, pad.highFrequencyMotorSpeed));

        host.Press("leftArrow");
        host.Wait(1f);
        Rumble.Play(RumbleEvent.ShieldHit);
        // A keyboard press makes the keyboard the last-used family again, so the same event leaves
        // the motors still.
        Assert.Equal((0f, 0f), (pad.lowFrequencyMotorSpeed, pad.highFrequencyMotorSpeed));
    }
}
