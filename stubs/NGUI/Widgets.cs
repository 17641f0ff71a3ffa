// Stand-in for the NGUI widgets the scripts use: labels, sprites, buttons, image buttons, the
// button message that sends a function on a click, and checkboxes with an optional radio group.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UIButton : MonoBehaviour
{
    public Color hover, pressed, defaultColor = Color.white;
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite, hoverSprite, pressedSprite;

    void OnPress(bool isPressed)
    {
        if (target != null) target.spriteName = isPressed ? pressedSprite : normalSprite;
    }
}

// On a click, sends functionName to target (its own object when no target is set).
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        (target != null ? target : gameObject).SendMessage(functionName);
    }
}

// A click toggles the box and sends functionName with the new state to eventReceiver. In a radio
// group a click only checks, and the box that was checked is unchecked (and says so).
public class UICheckbox : MonoBehaviour
{
    public bool isChecked = true;
    public UICheckbox[] radioGroup;
    public GameObject eventReceiver;
    public string functionName;

    // Sets the state shown at start without sending anything.
    void startCheck(bool state)
    {
        isChecked = state;
    }

    void OnClick()
    {
        if (radioGroup == null || !isChecked) Set(!isChecked);
    }

    void Set(bool state)
    {
        isChecked = state;
        if (state && radioGroup != null)
            foreach (UICheckbox other in radioGroup)
                if (other != this && other.isChecked) other.Set(false);
        if (functionName != null) eventReceiver.SendMessage(functionName, state);
    }
}
