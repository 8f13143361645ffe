/*
 * Tests for menu and UI components: ad settings, item and level data, color copying and picking,
 * the music and sound players, pedal input, reward cooldowns, screenshot keys, the sound panel, a
 * timer and toggle images. Most tests build a component inactive, set its fields and activate it.
 * They then call its handlers directly or advance frames with Engine.Run, and check the values the
 * component wrote. Passing a Unity object to Assert.True or Assert.False uses Unity's bool
 * conversion, which is false once the object is destroyed.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ScreenTests : EngineTest
{
    [Fact]
    public void GameSettingsPaymentDecidesAds()
    {
        // Activation sets the static useAds from the payment type. Free turns ads on without
        // UseAds set, paid keeps them off even with UseAds set, and innap with UseAds set turns
        // them on.
        GameSettings settings = Make<GameSettings>();
        settings.CurrentPayment = GameSettings.TypePayment.free;
        Activate(settings);
        Assert.True(GameSettings.useAds);

        settings = Make<GameSettings>();
        settings.CurrentPayment = GameSettings.TypePayment.paid;
        settings.UseAds = true;
        Activate(settings);
        Assert.False(GameSettings.useAds);

        settings = Make<GameSettings>();
        settings.CurrentPayment = GameSettings.TypePayment.innap;
        settings.UseAds = true;
        Activate(settings);
        Assert.True(GameSettings.useAds);
    }

    [Fact]
    public void ItemInfoReadsItsAttributes()
    {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml("<item id=\"7\" row=\"2\" col=\"3\"/>");
        ItemInfo info = new ItemInfo(xml);
        // The XML has no type attribute, and type reads as 0.
        Assert.Equal(new[] { 7, 2, 3, 0 }, new[] { info.id, info.row, info.col, info.type });

        // The path constructor is given items/bike without an extension. The test writes that file
        // under Resources in the working directory.
        Directory.CreateDirectory("Resources/items");
        File.WriteAllText("Resources/items/bike.xml", "<item id=\"1\" row=\"4\" col=\"5\" type=\"6\"/>");
        info = new ItemInfo("items/bike");
        Assert.Equal(new[] { 1, 4, 5, 6 }, new[] { info.id, info.row, info.col, info.type });
    }

    [Fact]
    public void LevelUpdatesOnlyTheFieldsItNames()
    {
        // Update takes available, completed, stars and visited in that order. Each call passes a
        // longer prefix, and the fields after it keep their values.
        Level level = new Level(true, true, 3, true);
        level.Update(false);
        Assert.Equal((false, true, 3, true), (level.available, level.completed, level.stars, level.visited));
        level.Update(true, false);
        Assert.Equal((true, false, 3, true), (level.available, level.completed, level.stars, level.visited));
        level.Update(false, true, 1);
        Assert.Equal((false, true, 1, true), (level.available, level.completed, level.stars, level.visited));
        level.Update(true, false, 2, false);
        Assert.Equal((true, false, 2, false), (level.available, level.completed, level.stars, level.visited));
    }

    [Fact]
    public void MaterialColorGoesToTheImage()
    {
        MaterialColorToImage copy = Make<MaterialColorToImage>();
        copy.image = Part<Image>();
        copy.material = new Material("Paint") { color = new Color(0.1f, 0.2f, 0.3f, 1) };
        Activate(copy);
        Assert.Equal(copy.material.color, copy.image.color);
    }

    [Fact]
    public void ColorPickerDragsWithItsGrabOffsetInsideTheImage()
    {
        MyColorPicker picker = Make<MyColorPicker>();
        picker.image = Part<Image>();
        picker.image.sprite = Sprite.Create(new Texture2D(200, 200), new Rect(0, 0, 200, 200), new Vector2());
        // The image is 200 by 200 and centred at (100, 100), so its local range is -100 to 100 on
        // each axis.
        picker.image.rectTransform.sizeDelta = new Vector2(200, 200);
        picker.image.transform.position = new Vector3(100, 100, 0);
        picker.picker = Part<Image>();
        picker.picker.transform.parent = picker.image.transform;
        picker.picker.rectTransform.localPosition = new Vector3();
        Activate(picker);

        // The press lands 10 right of and 5 above the picker at the centre, giving a grab offset
        // of (10, 5). A drag to (150, 150) is local (50, 50) minus the offset, which is (40, 45).
        // A drag to (500, -50) is first clamped to (100, -100), then minus the offset gives (90,
        // -105).
        picker.OnPointerDown(new PointerEventData { position = new Vector2(110, 105) });
        picker.OnDrag(new PointerEventData { position = new Vector2(150, 150) });
        Assert.Equal(new Vector3(40, 45, 0), picker.picker.rectTransform.localPosition);
        picker.OnDrag(new PointerEventData { position = new Vector2(500, -50) });
        Assert.Equal(new Vector3(90, -105, 0), picker.picker.rectTransform.localPosition);
    }

    static NTMusic Music(AudioClip _clip, float _localVolume)
    {
        NTMusic music = Make<NTMusic>("Music");
        music.audio.clip = _clip;
        music.localVolume = _localVolume;
        Activate(music);
        return music;
    }

    [Fact]
    public void MusicKeepsOnePlayerAcrossScenes()
    {
        AudioClip menuClip = new AudioClip(), raceClip = new AudioClip();
        NTMusic first = null;
        // The Menu scene creates the first player. After the scene unloads, that player is still
        // alive, is the instance and keeps playing.
        Engine.scenes["Menu"] = () => first = Music(menuClip, 1);
        SceneManager.LoadSceneAsync("Menu", LoadSceneMode.Additive);
        Engine.Run(1);
        SceneManager.UnloadScene("Menu");
        Assert.True(first);
        Assert.Same(first, NTMusic.instance);
        Assert.True(first.audio.isPlaying);

        // A second player with the same clip is destroyed at once, and the instance stays.
        Assert.False(Music(menuClip, 1));
        Assert.Same(first, NTMusic.instance);

        // A player with a different clip replaces the old one, which is destroyed. Its volume is
        // the global 0.6 times its local 0.5, which is 0.3.
        NTMusic race = Music(raceClip, 0.5f);
        Assert.False(first);
        Assert.Same(race, NTMusic.instance);
        Assert.True(race.audio.isPlaying);
        NTMusic.volume = 0.6f;
        Assert.Equal(0.3f, race.audio.volume, 4);
    }

    static NTSound Sound(string _name)
    {
        NTSound sound = Make<NTSound>(_name);
        sound.isUnique = true;
        Activate(sound);
        return sound;
    }

    [Fact]
    public void SoundsAreFoundByNameAndOnlyLoopsPause()
    {
        NTSound loop = Sound("Engine");
        NTSound shot = Sound("Horn");
        // GetSound finds unique sounds by object name and returns null for a name that no sound
        // has.
        Assert.Same(shot, NTSound.GetSound("Horn"));
        Assert.Null(NTSound.GetSound("Siren"));
        // A second unique Horn is created and destroyed, and the lookup still returns the first
        // one.
        Object.Destroy(Sound("Horn").gameObject);
        Assert.Same(shot, NTSound.GetSound("Horn"));

        loop.localVolume = 0.5f;
        // Volume is global times local: 0.8 times 0.5 gives 0.4 for the loop. The one-shot, with
        // its local volume unchanged, gets 0.8.
        NTSound.volume = 0.8f;
        Assert.Equal(new[] { 0.4f, 0.8f }, new[] { loop.audio.volume, shot.audio.volume });

        loop.PlayLoop();
        shot.PlayOneShot();
        // Pausing, unpausing and stopping act only on loops. The one-shot keeps playing through
        // all of them.
        NTSound.PauseAllLoops();
        Assert.Equal((false, true), (loop.audio.isPlaying, shot.audio.isPlaying));
        NTSound.UnpauseAllLoops();
        Assert.True(loop.audio.isPlaying);
        NTSound.StopAllLoops();
        Assert.Equal((false, true), (loop.audio.isPlaying, shot.audio.isPlaying));
    }

    [Fact]
    public void PedalInputRampsWhilePressed()
    {
        RCCUIController pedal = Make<RCCUIController>();
        Activate(pedal);
        pedal.OnPointerDown(new PointerEventData());
        // While pressed, the input rises by 0.3 over five frames and stops at 1. After release, it
        // falls by the same 0.3 over five frames and stops at 0.
        Engine.Run(5);
        Assert.Equal(0.3f, pedal.input, 4);
        Engine.Run(20);
        Assert.Equal(1f, pedal.input);
        pedal.OnPointerUp(new PointerEventData());
        Engine.Run(5);
        Assert.Equal(0.7f, pedal.input, 4);
        Engine.Run(30);
        Assert.Equal(0f, pedal.input);
    }

    static RewardButton Reward(RewardButton.TypeReward _type)
    {
        RewardButton reward = Make<RewardButton>();
        reward.timer = true;
        reward.currentTypeReward = _type;
        reward.imgFill = Part<Image>();
        Activate(reward);
        return reward;
    }

    [Fact]
    public void RewardButtonsWaitTheirCooldown()
    {
        GameProfile profile = Profile();
        // The money cooldown is 2. Reset starts it, and after 53 frames rewardMoneyTimeCur is near
        // 1, watching is blocked and the fill image catches clicks. After 55 more frames the
        // cooldown is over.
        profile.rewardMoneyTimeCooldown = 2;
        RewardButton money = Reward(RewardButton.TypeReward.money);
        Engine.Run(1);
        Assert.True(RewardButton.canWatch);

        money.Reset();
        Engine.Run(53);
        Assert.InRange(profile.rewardMoneyTimeCur, 0.9f, 1.1f);
        Assert.False(RewardButton.canWatch);
        Assert.True(money.imgFill.raycastTarget);
        Engine.Run(55);
        Assert.True(RewardButton.canWatch);
        Assert.False(money.imgFill.raycastTarget);

        // canWatch is static and read through the class, so the money button is removed before the
        // life button is tested.
        Object.Destroy(money.gameObject);
        RewardButton life = Reward(RewardButton.TypeReward.life);
        Engine.Run(1);
        life.Reset();
        // With the default life cooldown, 100 frames are not enough: the fill stays full and
        // blocks clicks. With a cooldown of 2 and one life spent, 110 frames make watching
        // possible again.
        Engine.Run(100);
        Assert.False(RewardButton.canWatch);
        Assert.Equal(1, life.imgFill.fillAmount);
        Assert.True(life.imgFill.raycastTarget);
        profile.rewardLifeTimeCooldown = 2;
        life.Reset();
        profile.life--;
        Engine.Run(110);
        Assert.True(RewardButton.canWatch);
        Assert.False(life.imgFill.raycastTarget);
    }

    static void AssertPng(string _path, int _width, int _height)
    {
        byte[] png = File.ReadAllBytes(_path);
        // Checks the start of the PNG signature, then bytes 16 to 24. These are the IHDR width and
        // height as 32-bit big-endian numbers; only the low two bytes are compared, and the high
        // two must be zero.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[0..4]);
        Assert.Equal(new byte[] { 0, 0, (byte)(_width >> 8), (byte)_width, 0, 0, (byte)(_height >> 8), (byte)_height }, png[16..24]);
    }

    [Fact]
    public void ScreenShotKeyWritesNumberedPngs()
    {
        // Old files are removed first. Each press of k writes one file two frames later, numbered
        // from 0.
        File.Delete("testscreen-0.png");
        File.Delete("testscreen-1.png");
        Activate(Make<ScreenShot>());
        Engine.PressKey("k");
        Engine.Run(2);
        AssertPng("testscreen-0.png", Screen.width, Screen.height);
        Assert.False(File.Exists("testscreen-1.png"));
        Engine.PressKey("k");
        Engine.Run(2);
        AssertPng("testscreen-1.png", Screen.width, Screen.height);
    }

    [Fact]
    public void TakeScreenshotKeepsEarlierFiles()
    {
        File.Delete("screenshot2.png");
        // An empty screenshot1.png already exists. Pressing F9 must leave it unchanged and write
        // the new image to screenshot2.png.
        File.WriteAllText("screenshot1.png", "");
        Activate(Make<TakeScreenshot>());
        Engine.PressKey("f9");
        Engine.Run(1);
        Assert.Equal(0, new FileInfo("screenshot1.png").Length);
        AssertPng("screenshot2.png", Screen.width, Screen.height);
    }

    [Fact]
    public void SoundPanelTogglesFollowTheSlidersAndRestoreLevels()
    {
        Activate(Make<NTSound>("Snd"), Make<NTMusic>("Music"));
        SoundPanel panel = Make<SoundPanel>();
        panel.soundToggle = Part<Toggle>();
        panel.soundSlider = Part<Slider>();
        panel.musicToggle = Part<Toggle>();
        panel.musicSlider = Part<Slider>();
        panel.soundToggle.isOn = panel.musicToggle.isOn = true;
        Activate(panel);
        Engine.Run(1);

        // The same steps run for sound and for music. A slider at 0 turns the toggle off and the
        // volume to 0. Switching on from 0 sets 0.5, switching off after the slider moves to 0.8
        // sets 0, and switching on again restores 0.8.
        foreach (var (toggle, slider, volume) in new (Toggle, Slider, System.Func<float>)[] {
            (panel.soundToggle, panel.soundSlider, () => NTSound.volume),
            (panel.musicToggle, panel.musicSlider, () => NTMusic.volume) })
        {
            slider.value = 0;
            Assert.False(toggle.isOn);
            Assert.Equal(0, volume());
            Click(toggle);
            Assert.Equal((0.5f, 0.5f), (volume(), slider.value));
            slider.value = 0.8f;
            Click(toggle);
            Assert.Equal((0f, 0f), (volume(), slider.value));
            Click(toggle);
            Assert.Equal((0.8f, 0.8f), (volume(), slider.value));
        }
    }

    [Fact]
    public void TimerStopsTimeAndFiresOnceAtTheEnd()
    {
        Timer timer = Make<Timer>();
        timer.timerMax = 0.05f;
        int off = 0;
        timer.timeOffEvent.AddListener(() => off++);
        // Init stops time with timeScale 0 while the timer runs. The 0.05 timer fires its event
        // after frame 2 and by frame 12, and not again. A second Init with 0.1 fires once more,
        // between frames 9 and 11.
        timer.Init();
        Engine.Run(2);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, off);
        Engine.Run(10);
        Assert.Equal(1, off);
        Engine.Run(10);
        Assert.Equal(1, off);
        timer.timerMax = 0.1f;
        timer.Init();
        Engine.Run(9);
        Assert.Equal(1, off);
        Engine.Run(2);
        Assert.Equal(2, off);
    }

    static ToggleButton ToggleImage(ToggleButton.ToggleMode _mode)
    {
        ToggleButton button = Make<ToggleButton>();
        button.toggleMode = _mode;
        button.gameObject.AddComponent<Image>().color = new Color(1, 1, 1, 1);
        button.gameObject.AddComponent<Toggle>().isOn = true;
        button.spriteOn = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2());
        button.spriteOff = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2());
        Activate(button);
        return button;
    }

    [Fact]
    public void ToggleButtonShowsTheToggleState()
    {
        ToggleButton alpha = ToggleImage(ToggleButton.ToggleMode.Alpha);
        Image image = alpha.GetComponent<Image>();
        // In Alpha mode the image is fully opaque while on and at half alpha when off. In
        // SpriteSwap mode it shows spriteOn or spriteOff.
        Assert.Equal(1, image.color.a);
        alpha.toggle.isOn = false;
        Assert.Equal(0.5f, image.color.a);

        ToggleButton sprite = ToggleImage(ToggleButton.ToggleMode.SpriteSwap);
        image = sprite.GetComponent<Image>();
        Assert.Same(sprite.spriteOn, image.sprite);
        sprite.toggle.isOn = false;
        Assert.Same(sprite.spriteOff, image.sprite);
    }
}
