/*
 * Drives UiKit widgets, the name-entry panel and a world-anchored button through a fresh bare
 * host, pressing keyboard or pad controls and reading the selection back from the event system.
 * Each test builds its canvas, waits a tenth of a second so the navigator can select its default,
 * then checks selection names, callback lists or on-screen rectangles. ScreenRect turns a rect
 * transform's corners into a screen rectangle for the anchor test.
 */
using System.Collections.Generic;
using AgentDestruct;
using AgentDestruct.Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Issues 5 and 7: the UiKit widgets, the name entry and the world anchor, driven by keys and pad.
public class UiTests
{
    /// <summary>
    /// Null when nothing is selected.
    /// </summary>
    static string Selected => EventSystem.current.currentSelectedGameObject?.name;

    [Fact]
    public void ButtonColumnNavigatesDownSkippingHiddenButtonsClicksOnSubmitAndCancels()
    {
        GameHost host = Bare.Start();
        var clicked = new List<string>();
        bool cancelled = false;
        Canvas canvas = UiKit.CreateCanvas("Menu", 0);
        var buttons = new List<Selectable>();
        foreach (string label in new[] { "Play", "Hidden", "Config", "Quit" })
        {
            buttons.Add(UiKit.NewButton(label, canvas.transform, label, new MenuStyle(), ButtonLook.Solid, () => clicked.Add(label)));
        }
        // Hidden is switched off before linking, and the test expects a down press from Play to
        // land on Config.
        buttons[1].gameObject.SetActive(false);
        UiKit.LinkVertical(buttons);
        var navigator = canvas.gameObject.AddComponent<UiNavigator>();
        navigator.defaultSelectable = buttons[0];
        navigator.onCancel = () => cancelled = true;
        // Without this wait nothing may be selected yet, and the first assertion reads null.
        host.Wait(0.1f);
        Assert.Equal("Play", Selected);

        host.Press("downArrow");
        Assert.Equal("Config", Selected);
        host.Press("downArrow");
        // The extra press finds Quit still selected, so the column does not wrap to the top.
        host.Press("downArrow");
        Assert.Equal("Quit", Selected);
        host.Press("upArrow");
        // Up returns to Config, so only its click is recorded.
        host.Press("enter");
        Assert.Equal(new[] { "Config" }, clicked);
        host.Press("escape");
        Assert.True(cancelled);
    }

    [Fact]
    public void SliderStepsWithLeftRightWithinItsRangeUnlessANeighbourIsThatSide()
    {
        GameHost host = Bare.Start();
        var values = new List<float>();
        Canvas canvas = UiKit.CreateCanvas("Settings", 0);
        // Range 0 to 10, starting at 5 and stepping by 1, with every new value passed to
        // values.Add.
        StepSlider slider = UiKit.NewSlider("Volume", canvas.transform, 0f, 10f, 5f, 1f, values.Add);
        canvas.gameObject.AddComponent<UiNavigator>().defaultSelectable = slider;
        host.Wait(0.1f);

        host.Press("leftArrow");
        Assert.Equal(4f, slider.value);
        // Eight presses from 4 would reach 12, but the value stops at 10.
        for (int i = 0; i < 8; i++) host.Press("rightArrow");
        Assert.Equal(10f, slider.value);
        // Each step from 4 up to 10 is recorded once, in order.
        Assert.Equal(new[] { 4f, 5f, 6f, 7f, 8f, 9f, 10f }, values.GetRange(0, 7));

        Button back = UiKit.NewButton("Back", canvas.transform, "Back", new MenuStyle(), ButtonLook.Solid, null);
        // Once Back is the slider's left neighbour, left arrow moves the selection instead of
        // stepping the value.
        UiKit.LinkHorizontal(new List<Selectable> { back, slider });
        host.Press("leftArrow");
        Assert.Equal("Back", Selected);
        Assert.Equal(10f, slider.value);
    }

    [Fact]
    public void NamePickedOnThePadKeypadReachesTheConfirmCallback()
    {
        GameHost host = Bare.Start();
        var confirmed = new List<string>();
        Canvas canvas = UiKit.CreateCanvas("HighScoreCanvas", 0);
        var panel = new GameObject("NameEntryPanel", typeof(RectTransform)).AddComponent<NameEntryPanel>();
        panel.Build(canvas.transform, new MenuStyle(), 8, confirmed.Add);
        // The panel opens with "BOND" as the name, which the picks below extend.
        panel.Open(5000, "BOND");
        host.Wait(0.1f);

        // On a pad: the keypad takes the selection; South picks, West deletes, Start confirms.
        host.ConnectPad();
        host.Press("leftShoulder");
        Assert.Equal("Key_A", Selected);
        // South adds A to give "BONDA", West deletes it, the d-pad moves to the next key, and
        // South adds B.
        host.Press("buttonSouth");
        host.Press("buttonWest");
        host.Press("dpad/right");
        host.Press("buttonSouth");
        Assert.Equal("BONDB", panel.CurrentName);
        host.Press("start");
        Assert.Equal(new[] { "BONDB" }, confirmed);
        // An empty name is never confirmed.
        for (int i = 0; i < 6; i++) host.Press("buttonWest");
        host.Press("start");
        Assert.Single(confirmed);
    }

    [Fact]
    public void WorldAnchorPutsTheButtonOverItsObjectAtLeastMinSizeAndFallsBackWhenItIsInactive()
    {
        GameHost host = Bare.Start();
        var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        cam.transform.position = new Vector3(0f, 0f, -10f);
        var box = new GameObject("Box01");
        box.transform.position = new Vector3(3f, 1f, 0f);
        // The box spans x 1 to 5 at y 1, the points projected below, and is only one unit high.
        box.transform.localScale = new Vector3(4f, 1f, 0.01f);
        box.AddComponent<BoxCollider>();

        Canvas canvas = UiKit.CreateCanvas("LevelSelect", 0);
        Button button = UiKit.NewButton("Box01Button", canvas.transform, "1", new MenuStyle(), ButtonLook.Solid, null);
        var rect = (RectTransform)button.transform;
        var anchor = button.gameObject.AddComponent<UiWorldAnchor>();
        anchor.minSize = new Vector2(200f, 200f);
        // The middle half of the screen, with zero offsets, is where the button goes once the box
        // is inactive.
        anchor.SetFallback(new Vector2(0.25f, 0.25f), new Vector2(0.75f, 0.75f), Vector2.zero, Vector2.zero);
        Assert.True(anchor.Bind(box));
        // An object with no collider cannot be measured, so Bind reports false.
        Assert.False(anchor.Bind(new GameObject("Nothing to measure")));
        host.Wait(0.1f);

        Rect screen = ScreenRect(rect);
        Vector3 centre = cam.WorldToScreenPoint(box.transform.position);
        // The centres need only agree once rounded to whole pixels.
        Assert.Equal(centre.x, screen.center.x, 0);
        Assert.Equal(centre.y, screen.center.y, 0);
        Vector3 left = cam.WorldToScreenPoint(new Vector3(1f, 1f, 0f));
        Vector3 right = cam.WorldToScreenPoint(new Vector3(5f, 1f, 0f));
        // The width matches the box's projected width, while its thin height is grown.
        Assert.Equal(right.x - left.x, screen.width, 0);
        // Too thin to press: grown to the minimum height around the same centre.
        Assert.Equal(200f, rect.rect.height, 1);

        box.SetActive(false);
        // The wait lets the anchor notice the inactive box and switch to the fallback.
        host.Wait(0.1f);
        screen = ScreenRect(rect);
        Assert.Equal(new Vector2(Screen.width * 0.25f, Screen.height * 0.25f), screen.min);
        Assert.Equal(new Vector2(Screen.width * 0.75f, Screen.height * 0.75f), screen.max);
    }

    // On an overlay canvas the world corners are screen pixels.
    static Rect ScreenRect(RectTransform rt)
    {
        var corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        // Corner 0 is the bottom-left and corner 2 the top-right.
        return Rect.MinMaxRect(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
    }
}
