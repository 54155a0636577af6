/*
 * Exercises the menu-side scripts: the sound manager and the scripts that play and toggle sound,
 * scene switching, the snapping button strip, scroll-driven animation and the unlock logo. Each
 * test clears to a "menu" scene, builds its objects through LevelScene helpers and advances frames
 * with Engine.Run before asserting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuTests
{
    [Fact]
    public void SoundManagerKeepsOneInstanceAndTheSoundScriptsDriveIt()
    {
        Engine.Clear("menu");
        SoundManager sm = LevelScene.Sound();
        // A second manager is created and a scene load is run, yet only the first instance is
        // found afterwards.
        LevelScene.Sound();
        SceneManager.LoadScene("levels");
        Engine.Run(1);
        Assert.Same(sm, Assert.Single(Object.FindObjectsOfType<SoundManager>()));
        AudioClip clip = new AudioClip();
        sm.PlaySingle(clip);
        Assert.Same(clip, sm.sfxSource.clip);
        Assert.True(sm.sfxSource.isPlaying);

        SoundFX fx = LevelScene.Add<SoundFX>("SoundFX");
        fx.playOnStart = true;
        fx.soundStart = new AudioClip();
        // Muting background music before the toggles are made means the bgm toggle starts off and
        // its animator shows the off state.
        sm.bgmSource.mute = true;
        ToggleSound ts = LevelScene.Toggles();
        Engine.Run(1);
        Assert.Same(fx.soundStart, sm.sfxSource.clip);
        Assert.False(ts.bgm.isOn);
        Assert.Equal("Standart Toggle Off", ts.bgm.GetComponent<Animator>().state);
        Assert.True(ts.sfx.isOn);

        // Each Toggle call flips the matching source's mute.
        ts.Toggle("bgm");
        ts.Toggle("sfx");
        Assert.False(sm.bgmSource.mute);
        Assert.True(sm.sfxSource.mute);
    }

    [Fact]
    public void SwitchToLoadsTheSceneAndLoadPreviousSceneGoesBack()
    {
        Engine.Clear("menu");
        LevelScene.Add<SwitchScene>("Switch").SwitchTo("levels");
        // A frame is run after each request before the active scene is checked.
        Engine.Run(1);
        Assert.Equal("levels", SceneManager.GetActiveScene().name);
        LevelScene.Add<SwitchScene>("Switch").LoadPreviousScene();
        Engine.Run(1);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    private static SnapItem Snap(bool infiniteLoop)
    {
        Engine.Clear("menu");
        SnapItem snap = LevelScene.Add<SnapItem>("Snap");
        snap.panel = (RectTransform)new GameObject("Panel").transform;
        snap.center = (RectTransform)new GameObject("Center").transform;
        // Three buttons are placed 800 apart at x = 0, 800 and 1600.
        snap.bttn = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            snap.bttn[i] = new GameObject("Button " + i);
            snap.bttn[i].transform.SetParent(snap.panel);
            snap.bttn[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(800 * i, 0);
        }
        snap.infiniteLoop = infiniteLoop;
        snap.zoomOnSnap = true;
        snap.size = 1.5f;
        // SetScreen(1) should leave the panel at -800 after a frame, centring the middle button.
        snap.SetScreen(1);
        Engine.Run(1);
        return snap;
    }

    [Fact]
    public void SnapItemStartsOnTheSavedScreenEasesToTheNearestButtonAndWrapsInALoop()
    {
        SnapItem snap = Snap(false);
        Assert.Equal(-800f, snap.panel.anchoredPosition.x, 1);
        snap.StartDrag();
        snap.panel.anchoredPosition = new Vector2(-1300, 0);
        // While dragging, the panel stays where it was put.
        Engine.Run(60);
        Assert.Equal(-1300f, snap.panel.anchoredPosition.x);
        snap.EndDrag();
        // After release, 1300 is 300 from button 2 and 500 from button 1, so the panel eases to
        // -1600. Button 2 grows to size 1.5 while the others stay at 1.
        Engine.Run(120);
        Assert.Equal(-1600f, snap.panel.anchoredPosition.x, 0);
        Assert.Equal(1.5f, snap.bttn[2].transform.localScale.x, 2);
        Assert.Equal(1f, snap.bttn[1].transform.localScale.x, 2);

        snap = Snap(true);
        Assert.Equal(0f, snap.bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
        snap.StartDrag();
        snap.panel.anchoredPosition = new Vector2(-1600, 0);
        // Button 0 is now 1600 left of the centre, past half the strip, so it wraps to the far
        // right and stays there.
        for (int frame = 0; frame < 2; frame++)
        {
            Engine.Run(1);
            Assert.Equal(2400f, snap.bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
        }
    }

    [Fact]
    public void ObjectAnimationFollowsTheScrollPosition()
    {
        Engine.Clear("menu");
        ObjectAnimation animation = LevelScene.Add<ObjectAnimation>("Animation");
        ScrollRect scroll = LevelScene.Add<ScrollRect>("Scroll");
        scroll.content = (RectTransform)new GameObject("Content").transform;
        animation.panel = scroll.gameObject;
        // Two frames with no scrolling leave the content at y = 1.
        Engine.Run(2);
        Assert.Equal(1f, scroll.content.localPosition.y);

        GameObject target = new GameObject("Target");
        target.AddComponent<Image>();
        Button button = target.AddComponent<Button>();
        // At a quarter scroll, the expected values are 0.25 of 180 and of 720 degrees, a 0.25
        // scale and a 0.25 alpha, and the button is disabled.
        scroll.verticalNormalizedPosition = 0.25f;
        animation.RotateMyObject(target);
        Assert.Equal(45f, target.transform.rotation.eulerAngles.z);
        animation.RotateMyObject360(target);
        Assert.Equal(180f, target.transform.rotation.eulerAngles.z);
        animation.HideMyObject(target);
        Assert.Equal(0.25f, target.transform.localScale.x);
        animation.HideAlpha(target);
        Assert.Equal(0.25f, target.GetComponent<Image>().color.a);
        Assert.False(button.interactable);
        animation.Slide();
        Engine.Run(40);
        Assert.Equal(-10f, scroll.content.localPosition.y);

        // At 0.75 the same HideAlpha call turns the button back on, and Slide settles the content
        // at 130 rather than -10.
        scroll.verticalNormalizedPosition = 0.75f;
        animation.HideAlpha(target);
        Assert.True(button.interactable);
        animation.Slide();
        Engine.Run(40);
        Assert.Equal(130f, scroll.content.localPosition.y);
    }

    [Fact]
    public void UnlockMenuShowsTheLogoWhenDone()
    {
        Engine.Clear("menu");
        UnlockMenu menu = LevelScene.Add<UnlockMenu>("Menu");
        menu.doneLogo = new GameObject("Logo");
        menu.doneLogo.SetActive(false);
        // With done already true, one frame is enough to show the logo.
        menu.done = true;
        Engine.Run(1);
        Assert.True(menu.doneLogo.activeSelf);
    }
}
