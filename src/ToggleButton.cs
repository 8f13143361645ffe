/*
 * Shows a Toggle's state on its own Image, either by swapping sprites or by dimming alpha, using a
 * mode chosen once in Awake. In those two modes a value-changed listener keeps the image in sync
 * and the starting look is applied immediately; Toggle mode adds nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    public enum ToggleMode
    {
        Toggle,
        SpriteSwap,
        Alpha,
    }

    public Sprite spriteOn;
    public Sprite spriteOff;

    public ToggleMode toggleMode;

    /// <summary>
    /// Alpha used while off; on always uses 1, so 0.5 shows the image half transparent.
    /// </summary>
    public float offAlpha = 0.5f;

    [HideInInspector]
    public Toggle toggle;

    Image image;

    bool _isOn;

    Color tempColor;
   
    // Use this for initialization
    void Awake()
    {
        toggle = GetComponent<Toggle>();
        image = toggle.GetComponent<Image>();

        // The starting state is read before listeners are added so the initial look matches it.
        _isOn = toggle.isOn;

        switch (toggleMode)
        {
            // Registers nothing, leaving the visuals to the Toggle component itself.
            case ToggleMode.Toggle:
                break;
            case ToggleMode.Alpha:
                {
                    if (toggle)
                    {
                        toggle.onValueChanged.AddListener((bool isOn) =>
                        {
                            _isOn = isOn;
                            // Color is a struct, so it is copied, its alpha changed and written
                            // back, keeping the RGB channels.
                            tempColor = image.color;
                            tempColor.a = isOn ? 1 : offAlpha;
                            image.color = tempColor;

                        });
                    }
                    tempColor = image.color;
                    tempColor.a = _isOn ? 1 : offAlpha;
                    image.color = tempColor;
                }
                break;
            case ToggleMode.SpriteSwap:
                {
                    if (toggle)
                    {
                        toggle.onValueChanged.AddListener((bool isOn) =>
                        {
                            image.sprite = isOn ? spriteOn : spriteOff;

                        });
                    }
                    if (image)
                    {
                        // The starting sprite is set only when an Image was found.
                        image.sprite = _isOn ? spriteOn : spriteOff;
                    }
                }
                break;
        }
    }
}
