/*
 * Binds a panel's on/off toggles and sliders to the global volumes in NTSound and NTMusic. A
 * slider saves its volume and flips the matching toggle when the value crosses zero. A toggle
 * switched off remembers the level and mutes, and switched on restores that level or 0.5. A
 * per-channel flag keeps the toggle handler from acting when the slider itself flipped it, and
 * OnOpenSoundPanel pulls saved volumes back into the controls.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SoundPanel : MonoBehaviour
{
    [Header("Sound")]
    [Tooltip("Кнопка вкл/выкл звука")]
    public Toggle soundToggle;
    [Tooltip("Слайдер управления звуком")]
    public Slider soundSlider;
    [Header("Music")]
    [Tooltip("Кнопка вкл/выкл музыки")]
    public Toggle musicToggle;
    [Tooltip("Слайдер управления громкостью музыки")]
    public Slider musicSlider;

    [Header("Toggle Visual Behaviour")]
    public ToggleMode toggleMode;

    public enum ToggleMode
    {
        Toggle,
        SpriteSwap,
        Alpha,
    }

    [SerializeField]
    public Sprite soundOff;
    [SerializeField]
    public Sprite soundOn;
    [SerializeField]
    public Sprite musicOff;
    [SerializeField]
    public Sprite musicOn;

    [HideInInspector]
    private Image soundImage;
    [HideInInspector]
    private Image musicImage;
    private Color tempColor;
    public float offAlpha = 0.5f;
    /// <summary>
    /// Set by a slider listener just before it flips the toggle, and cleared by the toggle event
    /// this fires. Toggle raises the event only on a real change, which the preceding check
    /// guarantees.
    /// </summary>
    private bool isChangedBySliderSound = false;
    private bool isChangedBySliderMusic = false;
    /// <summary>
    /// The last non-zero level per channel. Because it is static, all panels share it and it
    /// outlives them.
    /// </summary>
    static float sVol, mVol;

    void Awake()
    {
        bool IsDebug = false;

        if (soundToggle)
            soundImage = soundToggle.GetComponent<Image>();

        if (musicToggle)
            musicImage = musicToggle.GetComponent<Image>();

        switch (toggleMode)
        {
            case ToggleMode.Toggle:
                break;
            case ToggleMode.SpriteSwap:
                {
                    // Visual listeners are added before the volume listeners below, so both run on
                    // each change, visuals first.
                    if (soundToggle)
                        soundToggle.onValueChanged.AddListener((bool isOn) =>
                        {
                            soundImage.sprite = isOn ? soundOn : soundOff;
                        });

                    if (musicToggle)
                        musicToggle.onValueChanged.AddListener((bool isOn) =>
                        {
                            musicImage.sprite = isOn ? musicOn : musicOff;
                        });

                    // Sets the starting sprite from the saved volume, since the listeners only
                    // react to later changes.
                    if (soundImage)
                        soundImage.sprite = NTSound.volume == 0 ? soundOff : soundOn;
                    if (musicImage)

                        musicImage.sprite = NTMusic.volume == 0 ? musicOff : musicOn;

                }
                break;
            case ToggleMode.Alpha:
                {
                    // Alpha mode sets no starting alpha and follows only the first actual toggle
                    // change.
                    if (soundToggle)
                        soundToggle.onValueChanged.AddListener((bool isOn) =>
                        {
                            tempColor = soundImage.color;
                            tempColor.a = isOn ? 1f : offAlpha;
                            soundImage.color = tempColor;
                        });

                    if (musicToggle)
                        musicToggle.onValueChanged.AddListener((bool isOn) =>
                        {
                            tempColor = musicImage.color;
                            tempColor.a = isOn ? 1f : offAlpha;
                            musicImage.color = tempColor;
                        });

                }
                break;
        }

        if (soundSlider)
            soundSlider.onValueChanged.AddListener((float v) =>
            {
                NTSound.volume = v;
                // Only a crossing of zero flips the toggle. Going from 0 to 0.3 turns it on and
                // stores 0.3, while going from 0.3 to 0 turns it off and keeps the previous sVol.
                if (soundToggle && soundToggle.isOn != (v > 0))
                {
                    isChangedBySliderSound = true;
                    if (soundToggle)
                        soundToggle.isOn = v > 0f;

                    if (v > 0f)
                    {
                        sVol = v;
                    }

                }
            });

        if (IsDebug)
            Debug.Log("soundToggle" + " " + (soundToggle == null ? "не " : string.Empty) + "инициализирован");

        if (soundToggle)
            soundToggle.onValueChanged.AddListener((bool isOn) =>
            {
                if (isChangedBySliderSound)
                {
                    isChangedBySliderSound = false;
                    return;
                }
                isChangedBySliderSound = false;


                if (isOn)
                {
                    // A remembered 0 would make switching on silent, so 0.5 is used instead.
                    if (sVol.Equals(0f)) sVol = 0.5f;
                    if (soundSlider)
                        soundSlider.value = sVol;

                    NTSound.volume = sVol;

                }
                else
                {
                    // Stores the live volume because sVol misses slider moves that don't cross
                    // zero; for example, 0.2 → 0.7 leaves sVol at 0.2 until this line.
                    sVol = NTSound.volume;
                    NTSound.volume = 0f;
                    if (soundSlider)
                        soundSlider.value = 0f;
                }
            });

        if (IsDebug)
            Debug.Log("soundToggle" + " " + (soundToggle == null ? "не " : string.Empty) + "инициализирован");

        // Mirrors the sound slider, and NTMusic.volume needs an existing NTMusic instance.
        if (musicSlider) musicSlider.onValueChanged.AddListener((float v) =>
        {
            NTMusic.volume = v;
            if (musicToggle && musicToggle.isOn != (v > 0))
            {
                isChangedBySliderMusic = true;
                if (musicToggle)
                    musicToggle.isOn = v > 0f;

                if (v > 0f)
                {
                    mVol = v;
                }

            }

        });

        if (IsDebug)
            Debug.Log("musicSlider" + " " + (musicSlider == null ? "не " : string.Empty) + "инициализирован");

        if (musicToggle)
            musicToggle.onValueChanged.AddListener((bool isOn) =>
            {
                if (isChangedBySliderMusic)
                {
                    isChangedBySliderMusic = false;
                    return;
                }
                isChangedBySliderMusic = false;

                if (isOn)
                {
                    if (mVol.Equals(0f)) mVol = 0.5f;
                    if (musicSlider)
                        musicSlider.value = mVol;

                    NTMusic.volume = mVol;

                }
                else
                {
                    mVol = NTMusic.volume;
                    NTMusic.volume = 0f;
                    if (musicSlider)
                        musicSlider.value = 0f;
                }
            });

        if (IsDebug)
            Debug.Log("musicToggle" + " " + (musicToggle == null ? "не " : string.Empty) + "инициализирован");
    }

    void Start()
    {
        OnOpenSoundPanel();
    }


    void OnDestroy()
    {

    }

    public void OnOpenSoundPanel()
    {

        // Each slider goes before its toggle, so a toggle switched on here keeps the saved level
        // instead of restoring 0.5 over it.
        if (soundSlider)
        {
            soundSlider.value = NTSound.volume;
        }

        if (soundToggle)
        {
            soundToggle.isOn = !(NTSound.volume == 0);
        }

        if (musicSlider)
        {
            musicSlider.value = NTMusic.volume;
        }

        if (musicToggle)
        {
            musicToggle.isOn = !(NTMusic.volume == 0);
        }
    }
}
