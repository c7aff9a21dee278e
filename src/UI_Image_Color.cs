/*
 * Theme components that take one colour set and apply it to the control on the same GameObject.
 * The Action classes and InputFieldFrame copy the control's ColorBlock, fill normal, highlighted,
 * pressed and selected from the state colours, reuse the base colour for disabled, and write the
 * block back. They log the object name and stop when the control is absent. All other classes
 * paint their Image or Text with the single colour. Each override calls the empty base first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAction      : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        setColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
    }

    void setColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        var button = GetComponent<Button>();

        if (button == null)
        {
            // Returning early leaves everything unchanged when this object has no Button.
            Debug.Log("Null " + name);
            return;
        }

        // ColorBlock is a struct, so these edits go to a copy and take effect only once it is
        // assigned back to button.colors below.
        ColorBlock cb = button.colors;

        cb.normalColor = baseColor;
        cb.highlightedColor = highlightedColor;
        cb.pressedColor = pressedColor;
        cb.selectedColor = selectedColor;
        // Disabled reuses baseColor, so a non-interactable button looks the same as a normal one.
        cb.disabledColor = baseColor;

        button.colors = cb;
    }
}

public class ButtonBackground: UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // Needs an Image on this GameObject; the Image takes the single colour as is, with no
        // state tint.
        GetComponent<Image>().color = color;
    }
}

public class ButtonFrame       : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // Needs an Image here; the frame is painted with the single colour in the same way as the
        // background.
        GetComponent<Image>().color = color;
    }
}

public class ButtonText        : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // Needs a legacy UI Text rather than an Image. A missing Text throws a null reference
        // instead of logging the way the Action classes do.
        GetComponent<Text>().color = color;
    }
}

public class CanvasBackground   : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // Unity multiplies the Image's sprite by this colour when drawing, so a white sprite shows
        // the theme colour exactly.
        GetComponent<Image>().color = color;
    }
}

public class CanvasBackgroundFrame : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // The single colour goes to the frame Image and its alpha carries over, so a fully
        // transparent theme colour hides the frame.
        GetComponent<Image>().color = color;
    }
}

public class CanvasCloseButton  : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // Recolours only the close button's Image and leaves any Button ColorBlock on the object
        // as it was.
        GetComponent<Image>().color = color;
    }
}

public class CanvasTitle        : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // The title Text takes the single colour directly.
        GetComponent<Text>().color = color;
    }
}

public class CanvasTitleBackground : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // The Color32 converts implicitly to Color, mapping channels from 0–255 to 0–1; for
        // example, 128 becomes about 0.502.
        GetComponent<Image>().color = color;
    }
}

public class DropdownAction     : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        setColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
    }

    void setColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        var dropdown = GetComponent<Dropdown>();

        if (dropdown == null)
        {
            Debug.Log("Null " + name);
            return;
        }

        // Same ColorBlock routine as ButtonAction, but applied to the Dropdown; a missing Dropdown
        // only logs "Null" plus the object name and returns.
        ColorBlock cb = dropdown.colors;

        cb.normalColor = baseColor;
        cb.highlightedColor = highlightedColor;
        cb.pressedColor = pressedColor;
        cb.selectedColor = selectedColor;
        cb.disabledColor = baseColor;

        dropdown.colors = cb;
    }
}

public class DropdownArrow      : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // The arrow Image takes the single colour.
        GetComponent<Image>().color = color;
    }
}

public class DropdownFrame      : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // The dropdown's frame Image takes the single colour.
        GetComponent<Image>().color = color;
    }
}

public class DropdownText       : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // The Text on this object takes the single colour.
        GetComponent<Text>().color = color;
    }
}

public class InputFieldAction   : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        setColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
    }

    void setColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        var inputField = GetComponent<InputField>();

        if (inputField == null)
        {
            Debug.Log("Null " + name);
            return;
        }

        // Copy, modify and assign back the InputField's ColorBlock, which tints its target graphic
        // by state.
        ColorBlock cb = inputField.colors;

        cb.normalColor = baseColor;
        cb.highlightedColor = highlightedColor;
        cb.pressedColor = pressedColor;
        cb.selectedColor = selectedColor;
        cb.disabledColor = baseColor;

        inputField.colors = cb;
    }

}

public class InputFieldBackground: UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // The field's background Image takes the single colour.
        GetComponent<Image>().color = color;
    }
}

public class InputFieldFrame    : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // Works through the InputField ColorBlock rather than an Image, so this object needs an
        // InputField; with only an Image present it logs and changes nothing.
        setColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
    }

    void setColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        var inputField = GetComponent<InputField>();

        if (inputField == null)
        {
            Debug.Log("Null " + name);
            return;
        }

        ColorBlock cb = inputField.colors;

        cb.normalColor = baseColor;
        cb.highlightedColor = highlightedColor;
        cb.pressedColor = pressedColor;
        cb.selectedColor = selectedColor;
        cb.disabledColor = baseColor;

        inputField.colors = cb;
    }
}

public class InputFieldText      : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // Needs a Text on this object and sets it to the single colour.
        GetComponent<Text>().color = color;
    }
}

public class TextColor           : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        // A plain Text recolour, following the same steps as ButtonText.
        GetComponent<Text>().color = color;
    }
}

public class ToggleAction        : UIColor {

    public override void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        base.ChangeColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
        setColor(color, baseColor, pressedColor, selectedColor, highlightedColor);
    }

    void setColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {
        // The Toggle ColorBlock tints the toggle's own target graphic; the m_SubGraphic colours of
        // SolvotixUIToggle are separate and left untouched.
        var toggle = GetComponent<Toggle>();

        if (toggle == null)
        {
            Debug.Log("Null " + name);
            return;
        }

        ColorBlock cb = toggle.colors;

        cb.normalColor = baseColor;
        cb.highlightedColor = highlightedColor;
        cb.pressedColor = pressedColor;
        cb.selectedColor = selectedColor;
        cb.disabledColor = baseColor;

        // Writing the struct back through the property is what makes the toggle pick up the new
        // colours.
        toggle.colors = cb;
    }
}
