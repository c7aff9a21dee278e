/*
 * Drives the custom Solvotix selectables, the theme components, DrawLine, the transform extensions
 * and Dialog's key handling. Each test first calls Scene to clear the engine and add an
 * EventSystem, builds controls with a child image from Sub, and steps frames with Engine.Tick so
 * state colours are applied before they are read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// UI controls and theme.
public class UiControlTests
{
    /// <summary>
    /// Four distinct grey levels, so an asserted colour names the state applied; white, the image's
    /// authored colour, means none was.
    /// </summary>
    static readonly Color32 Normal = new Color32(10, 10, 10, 255), Highlight = new Color32(20, 20, 20, 255),
        Press = new Color32(30, 30, 30, 255), Select = new Color32(40, 40, 40, 255);

    /// <summary>
    /// Exposes the dialog's _tabMoveObjList, the tab order, so a test can fill and trim it.
    /// </summary>
    class TabDialog : Dialog { public List<GameObject> Fields => _tabMoveObjList; }

    /// <summary>
    /// Clears the engine so nothing from an earlier test remains, then adds the EventSystem the
    /// tests build their events on.
    /// </summary>
    static EventSystem Scene()
    {
        Engine.Clear();
        return new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>A child image of the control, with its state colours.</summary>
    static SelectColor Sub(Component control, out Image image)
    {
        // The image is parented under the control, and the returned SelectColor targets it with
        // all four state colours; the caller adds it to m_SubGraphic.
        image = new GameObject(control.name + "Sub").AddComponent<Image>();
        image.transform.SetParent(control.transform);
        return new SelectColor { m_target = image, m_normalColor = Normal, m_highlightColor = Highlight, m_pressColor = Press, m_selectColor = Select };
    }

    static PointerEventData Pointer() => new PointerEventData(EventSystem.current);

    [Fact]
    public void ButtonRecoloursPerStateScalesSelectsAndSubmits()
    {
        var es = Scene();
        var button = new GameObject("Start").AddComponent<SolvotixUIButton>();
        button.m_SubGraphic.Add(Sub(button, out var sub));
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);

        // One tick before any event leaves the child image white, so the Normal state does not
        // repaint it at start.
        Engine.Tick(0.1f);
        Assert.Equal(Color.white, sub.color);               // Normal at start: authored colour kept
        button.OnPointerEnter(Pointer()); Engine.Tick(0.1f);
        Assert.Equal((Color)Highlight, sub.color);
        // Pressing shrinks the button to 0.9 on x and y; releasing restores scale one and leaves
        // it selected.
        button.OnPointerDown(Pointer()); Engine.Tick(0.1f);
        Assert.Equal((Color)Press, sub.color);
        Assert.Equal(new Vector3(0.9f, 0.9f, 1), button.transform.localScale);
        button.OnPointerUp(Pointer()); Engine.Tick(0.1f);
        Assert.Equal((Color)Select, sub.color);             // the press selected it
        Assert.Equal(Vector3.one, button.transform.localScale);
        button.OnPointerClick(Pointer()); Engine.Tick(0.1f);
        Assert.Equal((Color)Highlight, sub.color);          // the click clears the selection
        Assert.Equal(1, clicks);
        button.interactable = false; Engine.Tick(0.1f);
        Assert.Equal((Color)Normal, sub.color);             // Disabled falls through to normal

        button.interactable = true;
        // In SELECT mode each click flips m_goSelect, on then off, with the scale back at one; the
        // two clicks take the count from 1 to 3.
        button.ACTION_TYPE = ACTION_TYPE.SELECT;
        button.m_goSelect = new GameObject("Mark");
        button.m_goSelect.SetActive(false);
        EventSystem.Click(button.gameObject);
        Assert.True(button.m_goSelect.activeSelf);
        Assert.Equal(Vector3.one, button.transform.localScale);
        EventSystem.Click(button.gameObject);
        Assert.False(button.m_goSelect.activeSelf);
        Assert.Equal(3, clicks);

        // OnSelect alone gives the select colour; OnSubmit fires onClick once more, to 4, and
        // drops back to normal.
        button.OnSelect(new BaseEventData(es)); Engine.Tick(0.1f);
        Assert.Equal((Color)Select, sub.color);
        button.OnSubmit(new BaseEventData(es)); Engine.Tick(0.1f);
        Assert.Equal(4, clicks);
        Assert.Equal((Color)Normal, sub.color);             // submit deselects
    }

    [Fact]
    public void ToggleRecoloursOnStateAndValueAndDimmedClickRunsFirstCallback()
    {
        var es = Scene();
        var toggle = new GameObject("Version").AddComponent<SolvotixUIToggle>();
        toggle.m_SubGraphic.Add(Sub(toggle, out var sub));
        var values = new List<bool>();
        toggle.onValueChanged.AddListener(values.Add);

        // The toggle's colour follows isOn as well as its state: on paints the select colour even
        // in Normal, and the click turning it off reports true then false to onValueChanged.
        Engine.Tick(0.1f);
        Assert.Equal(Color.white, sub.color);
        toggle.isOn = true; Engine.Tick(0.1f);
        Assert.Equal((Color)Select, sub.color);             // on shows the select colour in Normal state
        EventSystem.Click(toggle.gameObject);
        es.SetSelectedGameObject(null); Engine.Tick(0.1f);
        Assert.False(toggle.isOn);
        Assert.Equal((Color)Normal, sub.color);
        Assert.Equal(new[] { true, false }, values);

        toggle.isOn = true;
        toggle.goDimmed = new GameObject("Dim");
        toggle.goDimmed.SetActive(false);
        int first = 0, second = 0;
        // Dimming turns the toggle off and shows goDimmed; a click while dimmed runs only the
        // first callback and leaves it off. After SetDimmed(false, null) a click toggles normally
        // and that callback does not run again.
        toggle.SetDimmed(true, () => first++);
        toggle.SetDimmed(true, () => second++);
        Assert.False(toggle.isOn);                          // dimming forces it off
        Assert.True(toggle.goDimmed.activeSelf);
        EventSystem.Click(toggle.gameObject);
        Assert.False(toggle.isOn);
        Assert.Equal((1, 0), (first, second));
        toggle.SetDimmed(false, null);
        EventSystem.Click(toggle.gameObject);
        Assert.True(toggle.isOn);
        Assert.Equal(1, first);
    }

    [Fact]
    public void InputFieldAndDropdownRecolourOnlyWithColorTint()
    {
        var es = Scene();
        var input = new GameObject("Id").AddComponent<SolvotixUIInputField>();
        var drop = new GameObject("Country").AddComponent<SolvotixUIDropdown>();
        input.m_SubGraphic.Add(Sub(input, out var inputSub));
        drop.m_SubGraphic.Add(Sub(drop, out var dropSub));
        // Both start with no transition, so selection must not recolour them until ColorTint is
        // set.
        input.transition = drop.transition = Selectable.Transition.None;

        es.SetSelectedGameObject(input.gameObject); Engine.Tick(0.1f);
        Assert.Equal(Color.white, inputSub.color);
        input.transition = Selectable.Transition.ColorTint; Engine.Tick(0.1f);
        Assert.Equal((Color)Select, inputSub.color);
        es.SetSelectedGameObject(drop.gameObject); Engine.Tick(0.1f);
        Assert.Equal((Color)Normal, inputSub.color);
        Assert.Equal(Color.white, dropSub.color);
        drop.transition = Selectable.Transition.ColorTint; Engine.Tick(0.1f);
        Assert.Equal((Color)Select, dropSub.color);
        es.SetSelectedGameObject(null);
        drop.OnPointerEnter(Pointer()); Engine.Tick(0.1f);
        Assert.Equal((Color)Normal, dropSub.color);         // highlighted maps to normal
    }

    [Fact]
    public void ThemeClassesSetColorBlockOrGraphicAndLogMissingControl()
    {
        Scene();
        Color32 color = new Color32(1, 2, 3, 255), baseColor = new Color32(4, 5, 6, 255);
        var button = new GameObject("Ok").AddComponent<Button>();
        // ChangeColor takes (colour, base, press, select, highlight); ButtonAction puts base into
        // both normal and disabled, keeps the multiplier at 1, and uses the first colour in none
        // of the five slots.
        button.gameObject.AddComponent<ButtonAction>().ChangeColor(color, baseColor, Press, Select, Highlight);
        var cb = button.colors;
        Assert.Equal(new Color[] { baseColor, Highlight, Press, Select, baseColor },
            new[] { cb.normalColor, cb.highlightedColor, cb.pressedColor, cb.selectedColor, cb.disabledColor });
        Assert.Equal(1f, cb.colorMultiplier);

        var text = new GameObject("Title").AddComponent<Text>();
        // CanvasTitle and ButtonFrame put the first colour straight onto the Text or Image beside
        // them.
        text.gameObject.AddComponent<CanvasTitle>().ChangeColor(color, baseColor, Press, Select, Highlight);
        Assert.Equal((Color)color, text.color);

        var image = new GameObject("Frame").AddComponent<Image>();
        image.gameObject.AddComponent<ButtonFrame>().ChangeColor(color, baseColor, Press, Select, Highlight);
        Assert.Equal((Color)color, image.color);

        using var log = new LogCapture();
        // An InputFieldFrame on an object without an input field logs "Null Frame" and leaves the
        // image at ButtonFrame's colour.
        image.gameObject.AddComponent<InputFieldFrame>().ChangeColor(baseColor, baseColor, Press, Select, Highlight);
        Assert.Contains("Null Frame", log.Lines);
        Assert.Equal((Color)color, image.color);
    }

    [Fact]
    public void DrawLineAndTransformExtensionsPlaceRects()
    {
        Scene();
        var go = new GameObject("Line", typeof(RectTransform));
        go.SetActive(false);
        var line = go.AddComponent<DrawLine>();
        line.pointA = new Vector3(1, 1, 0); line.pointB = new Vector3(4, 5, 0); line.lineWidth = 2;
        go.SetActive(true);
        var rt = (RectTransform)go.transform;
        // From (1,1) to (4,5) is dx 3, dy 4, so length 5: the rect is 5 long and lineWidth 2 high,
        // pivots at its left middle, sits at pointA and turns by atan2(4, 3), about 53.13 degrees.
        Assert.Equal(new Vector2(5, 2), rt.sizeDelta);
        Assert.Equal(new Vector2(0, 0.5f), rt.pivot);
        Assert.Equal(line.pointA, rt.localPosition);
        Assert.Equal(53.13f, rt.rotation.eulerAngles.z, 2);

        var parent = new GameObject("Parent").transform;
        parent.localPosition = new Vector3(7, 7, 7);
        var child = new GameObject("Child").transform;
        child.localPosition = new Vector3(5, 5, 5); child.localScale = Vector3.one * 2; child.localRotation = Quaternion.Euler(0, 0, 30);
        // SetParentEx reparents and resets local position, scale and rotation to identity,
        // whatever the child had.
        child.SetParentEx(parent);
        Assert.Same(parent, child.parent);
        Assert.Equal((Vector3.zero, Vector3.one, Vector3.zero), (child.localPosition, child.localScale, child.localRotation.eulerAngles));

        // SetParentRectEx sets the anchored position and scale with zero rotation; localPosition
        // comes out equal to that point here.
        rt.SetParentRectEx(parent, new Vector2(3, 4), Vector3.one);
        Assert.Equal((new Vector3(3, 4, 0), new Vector2(3, 4), Vector3.one, Vector3.zero),
            (rt.localPosition, rt.anchoredPosition, rt.localScale, rt.localRotation.eulerAngles));
    }

    [Fact]
    public void DialogTabMovesToNextActiveFieldAndReturnClicksOnlyButton()
    {
        var es = Scene();
        var id = new GameObject("Id").AddComponent<SolvotixUIInputField>();
        var hidden = new GameObject("Hidden").AddComponent<SolvotixUIInputField>();
        hidden.gameObject.SetActive(false);
        var ok = new GameObject("Ok").AddComponent<SolvotixUIButton>();
        var dialog = new GameObject("Dlg").AddComponent<TabDialog>();
        dialog.Fields.AddRange(new[] { id.gameObject, hidden.gameObject, ok.gameObject });
        int clicks = 0;
        ok.onClick.AddListener(() => clicks++);

        es.SetSelectedGameObject(id.gameObject);
        // Tab moves to the next active entry in _tabMoveObjList, skipping the inactive field and
        // wrapping after the last.
        Input.PressKey(KeyCode.Tab); Engine.Tick(0.1f);
        Assert.Same(ok.gameObject, es.currentSelectedGameObject);   // the inactive field is skipped
        Input.PressKey(KeyCode.Tab); Engine.Tick(0.1f);
        Assert.Same(id.gameObject, es.currentSelectedGameObject);   // and it wraps round
        Input.PressKey(KeyCode.Return); Engine.Tick(0.1f);
        Assert.Equal(0, clicks);                                    // several fields: Return does nothing

        // Removing the first two entries leaves only the button, so Keypad Enter now clicks it
        // once.
        dialog.Fields.RemoveRange(0, 2);
        Input.PressKey(KeyCode.KeypadEnter); Engine.Tick(0.1f);
        Assert.Equal(1, clicks);
    }
}
