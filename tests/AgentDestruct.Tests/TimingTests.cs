/*
 * Checks that the fixed stepper turns elapsed time into whole steps and that LegacyTiming turns
 * per-call amounts into per-frame ones, after booting the engine into an empty scene with a 0.02
 * second frame.
 */
using AgentDestruct;
using UnityEngine;
using Xunit;

public class TimingTests
{
    [Fact]
    public void FixedStepperReleasesWholeStepsAndKeepsTheRemainder()
    {
        var stepper = new FixedStepper(0.02f);
        // 0.05 holds two 0.02 steps and leaves 0.01 over.
        Assert.Equal(2, stepper.Advance(0.05f));
        // 0.01 plus 0.005 is still under one step.
        Assert.Equal(0, stepper.Advance(0.005f));
        // 0.015 plus 0.006 reaches 0.021, which releases one step.
        Assert.Equal(1, stepper.Advance(0.006f));
    }

    [Fact]
    public void FixedStepperWithoutIntervalStepsOncePerFrameWithTime()
    {
        var stepper = new FixedStepper(0f);
        Assert.Equal(1, stepper.Advance(0.5f));
        Assert.Equal(0, stepper.Advance(0f));
    }

    [Fact]
    public void LegacyTimingScalesPerCallAmountsByFrameTime()
    {
        Engine.RegisterScene("Empty", () => { });
        Engine.FrameSeconds = 0.02f;
        Engine.Boot(typeof(LegacyTiming).Assembly, "Empty", null);
        Engine.Frame();

        // A 0.02 frame is half of a 0.04 call.
        Assert.Equal(0.5f, LegacyTiming.Calls(0.04f), 4);
        Assert.Equal(0f, LegacyTiming.Calls(0f));
        // 30 legacy steps a second by default.
        Assert.Equal((1f / 30f) / 0.05f, LegacyTiming.RotateScale(0.05f), 4);
        // Two half-call frames compound to one legacy call.
        Assert.Equal(1f - Mathf.Pow(0.8f, 0.5f), LegacyTiming.Smooth(0.2f, 0.04f), 4);
    }
}
