/*
 * Checks three interface components added at runtime to nodes of the example's scene: a button's
 * colours, enabled state and click publishing, a button that switches another node on or off, and
 * a popup list filled from the localisation's languages. Each test builds the scene fresh through
 * Play.Start.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PluginTests
{
    [Fact]
    public void ButtonShowsItsStateAndPublishesItselfDuringAClick()
    {
        Play.Start();
        GameObject go = GameObject.Find("Button.Options");
        BoxCollider collider = go.AddComponent<BoxCollider>();
        UIButton button = go.AddComponent<UIButton>();
        UIButton seen = null;
        int clicks = 0;
        button.onClick.Add(new EventDelegate(() => { seen = UIButton.current; clicks++; }));
        Play.Wait(0.1f);

        // With its collider disabled, the button shows the disabled colour after the off-on toggle
        // and ignores clicks, so clicks stays at 0.
        collider.enabled = false;
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(button.disabledColor, go.GetComponent<TweenColor>().color);
        Scene.Click("Button.Options");
        Assert.Equal(0, clicks);

        // Once the button is enabled again, 0.2 s lets the colour tween reach the default. The
        // click then runs the handler once, and UIButton.current is the button only while the
        // handler runs.
        button.isEnabled = true;
        go.SetActive(false);
        go.SetActive(true);
        Play.Wait(0.2f);
        Assert.Equal(button.defaultColor, go.GetComponent<TweenColor>().color);
        Scene.Click("Button.Options");
        Assert.Equal(1, clicks);
        Assert.Same(button, seen);
        Assert.Null(UIButton.current);
    }

    [Fact]
    public void ButtonActivateSetsTheTargetsState()
    {
        Play.Start();
        UIButtonActivate activate = GameObject.Find("Background.Menu").AddComponent<UIButtonActivate>();
        activate.target = TemplateRoot.Instance.FindNode("Menu.Options");
        Scene.Click("Background.Menu");
        Assert.True(Play.Active("Menu.Options"));

        // By default the target is switched on. With state set false, the same click switches it
        // off.
        activate.state = false;
        Scene.Click("Background.Menu");
        Assert.False(Play.Active("Menu.Options"));
    }

    [Fact]
    public void LanguageSelectionListsTheLanguagesAndSetsThePickedOne()
    {
        Play.Start();
        GameObject go = GameObject.Find("Panel.Main");
        Localization localization = go.AddComponent<Localization>();
        // The null entry is skipped, so the list holds only the two named languages.
        localization.languages = new[] { new TextAsset("") { name = "English" }, null, new TextAsset("") { name = "French" } };
        localization.currentLanguage = "English";
        go.AddComponent<LanguageSelection>();
        Play.Wait(0.1f);

        UIPopupList list = go.GetComponent<UIPopupList>();
        Assert.Equal(new List<string> { "English", "French" }, list.items);
        Assert.Equal("English", list.value);
        list.value = "French";
        Assert.Equal("French", localization.currentLanguage);
    }
}
