/*
 * Drives the template system end to end. Each test builds the example's scene from the shipped
 * configuration, often with extra templates appended. It then clicks generated buttons and reads
 * the scene, the parameters, the audio and the captured console to check what each command did.
 * Buttons turns command strings into numbered buttons, and AddClips gives a node the Show and Hide
 * animations that the animated commands play. Waits go through Play.Wait, which advances the
 * engine clock, so each wait sits just before or just after a clip or fade ends.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TemplateTests
{
    /// <summary>
    /// Button i is named T.i and runs the i-th command, so Buttons("A","B") yields T.0 running A
    /// and T.1 running B, both inside a group named Tests.
    /// </summary>
    private static string Buttons(params string[] commands)
    {
        return "<group name=\"Tests\">" + string.Concat(commands.Select((c, i) => "<button name=\"T." + i + "\" command=\"" + c + "\" />")) + "</group>";
    }

    /// <summary>
    /// Both clips last 0.5 s, so the animated tests find the node still active at 0.5 s and gone by
    /// 0.6 s.
    /// </summary>
    private static void AddClips(string node)
    {
        Animation animation = GameObject.Find(node).AddComponent<Animation>();
        animation.AddClip(new AnimationClip { length = 0.5f }, "Show");
        animation.AddClip(new AnimationClip { length = 0.5f }, "Hide");
    }

    [Fact]
    public void ConfigurationCreatesExtendsClonesAndAddsAnonymousTemplates()
    {
        // The group's attribute is spelled Name, yet the lookup below finds it in lower case. The
        // menu binds to Menu.Game, which makes it a clone of that menu.
        Play.StartWith("<group Name=\"Group.Created\"><notifier /></group><menu name=\"Menu.Copy\" bind=\"Menu.Game\" />");
        TemplateBase root = TemplateRoot.Instance;

        TemplateGroup group = root.FindTemplate<TemplateGroup>("group.created");
        Assert.Same(root.transform, group.transform.parent);
        // A notifier without a name sits on its group's own GameObject, not on a child, yet it
        // still reports the group as its parent and the root as its root.
        TemplateNotifier anonymous = group.GetChildTemplate<TemplateNotifier>();
        Assert.Same(group.gameObject, anonymous.gameObject);
        Assert.Same(group, anonymous.Parent);
        Assert.Same(root, anonymous.Root);

        TemplateMenu copy = root.FindTemplate<TemplateMenu>("Menu.Copy");
        Transform original = root.FindNode("Menu.Game").transform;
        Assert.NotSame(original, copy.transform);
        Assert.Same(original.parent, copy.transform.parent);
        // The clone sits beside the original with its own transform and UIPanel, while the
        // original stays inactive.
        Assert.False(original.gameObject.activeSelf);
        Assert.NotNull(copy.GetComponent<UIPanel>());

        Assert.Same(root.FindNode("Panel.Main"), root.FindTemplate<TemplatePanel>("Panel.Main").gameObject);
        // Two matches: the original Menu.Game and its copy.
        Assert.Equal(2, root.GetChildrenTemplate<TemplateMenu>().Count(m => m.name.StartsWith("Menu.Game") || m.name == "Menu.Copy"));
        // A nested template resolves a root-level parameter by its full name.
        Assert.IsType<TemplateParameter>(anonymous.ResolveTemplate("Parameter.Gameplay.Score"));
        // Lookup filters by type, so asking for the group's name as a menu gives null.
        Assert.Null(root.FindTemplate<TemplateMenu>("Group.Created"));
    }

    [Fact]
    public void ButtonsRunCommandListsWithValuesAndParameters()
    {
        // Braces hold a command list split by semicolons, and a $ prefix makes an argument a
        // parameter reference. Faulty commands are reported while the scene builds, not on click:
        // Bogus can't be created and $Missing can't be resolved, and the error names it without
        // its $.
        string errors = Play.Errors(() => Play.StartWith("<parameter name=\"Parameter.Test.Level\" value=\"Level3\" />"
            + Buttons("{ShowMenu(Menu.Options);HideMenu}", "Load($Parameter.Test.Level)", "Bogus", "Load(Level1,Level2)", "Load($Missing)", "{Bogus(1);Load(Level4)}")));
        Assert.Contains("Command can't be instantiated: Bogus", errors);
        Assert.Contains("Can't resolve parameter: Missing", errors);

        // T.0 shows Options and then hides it in one click with no error, so the menu ends hidden.
        Assert.Equal("", Play.Errors(() => Play.Click("T.0")));
        Assert.False(Play.Active("Menu.Options"));
        Assert.Contains("LoadLevelAdditive: Level3", Play.Output(() => Play.Click("T.1")));
        // Load takes one argument, so giving it two logs an error at click time.
        Assert.Contains("has incorrect parameters", Play.Errors(() => Play.Click("T.3")));
        // Inside a list, the unknown command drops out at build time and Load(Level4) still runs,
        // with nothing logged on click.
        Assert.Contains("LoadLevelAdditive: Level4", Play.Output(() => Assert.Equal("", Play.Errors(() => Play.Click("T.5")))));
    }

    [Fact]
    public void MenusShowAndHidePlainlyAndAnimated()
    {
        // Only one menu is current: showing another hides the one before. A plain command does
        // this at once, while one naming the Hide clip waits about 0.5 s for it.
        Play.StartWith(Buttons("ShowMenu(Menu.Options)", "ShowMenu(Menu.Scores.Win,Show)", "ShowMenu(Menu.Scores.Loose,Show,Hide)", "HideMenu(Hide)", "HideMenu"));
        Play.Click("T.0");
        Assert.True(Play.Active("Menu.Options"));
        Play.Click("T.1");
        Assert.False(Play.Active("Menu.Options"));
        Assert.True(Play.Active("Menu.Scores.Win"));
        Play.Click("T.2");
        // Win stays up while the Hide clip plays and is gone by 0.55 s.
        Assert.True(Play.Active("Menu.Scores.Win"));
        Play.Wait(0.55f);
        Assert.False(Play.Active("Menu.Scores.Win"));
        Assert.True(Play.Active("Menu.Scores.Loose"));
        Play.Click("T.3");
        Play.Wait(0.5f);
        Assert.True(Play.Active("Menu.Scores.Loose"));
        Play.Wait(0.1f);
        Assert.False(Play.Active("Menu.Scores.Loose"));
        Play.Click("T.0");
        Play.Click("T.4");
        Assert.False(Play.Active("Menu.Options"));
        // A second plain HideMenu finds no current menu and logs an error.
        Assert.Contains("current menu is not available", Play.Errors(() => Play.Click("T.4")));
    }

    [Fact]
    public void PanelsShowAndHidePlainlyAndAnimated()
    {
        Play.StartWith("<panel name=\"Panel.Test\" />" + Buttons("HidePanel(Panel.Main)", "ShowPanel(Panel.Main)", "HidePanel(Panel.Main,Hide)", "ShowPanel(Panel.Main,Show)", "HidePanel(Panel.Test)", "ShowPanel(Panel.Test)"));
        // Panel.Main gets the 0.5 s clips that the animated commands play.
        AddClips("Panel.Main");
        Play.Click("T.0");
        Assert.False(Play.Active("Panel.Main"));
        Play.Click("T.1");
        Assert.True(Play.Active("Panel.Main"));
        Play.Click("T.2");
        // While the 0.5 s Hide clip plays the panel is still active; by 0.6 s it is off.
        Play.Wait(0.5f);
        Assert.True(Play.Active("Panel.Main"));
        Play.Wait(0.1f);
        Assert.False(Play.Active("Panel.Main"));
        Play.Click("T.3");
        Assert.True(Play.Active("Panel.Main"));
        // Hiding the test panel leaves Panel.Main as it is.
        Play.Click("T.4");
        Assert.False(Play.Active("Panel.Test"));
        Assert.True(Play.Active("Panel.Main"));
        Play.Click("T.5");
        Assert.True(Play.Active("Panel.Test"));
    }

    [Fact]
    public void BackgroundsShowAndHideByAlphaOrAnimation()
    {
        Play.StartWith("<background name=\"Background.Test\" />" + Buttons("HideBackground(Background.Menu)", "ShowBackground(Background.Menu)",
            "HideBackground(Background.Menu,Hide)", "ShowBackground(Background.Menu,Show)", "HideBackground(Background.Test,Hide)", "ShowBackground(Background.Test,Show)"));
        AddClips("Background.Menu");
        AddClips("Background.Test");
        UIPanel panel = GameObject.Find("Background.Menu").GetComponent<UIPanel>();
        // A plain hide or show only changes the background's UIPanel alpha, to 0 and then to 1.
        // The animated hide below deactivates the node once its clip ends.
        Play.Click("T.0");
        Assert.Equal(0f, panel.alpha);
        Play.Click("T.1");
        Assert.Equal(1f, panel.alpha);
        Play.Click("T.2");
        Play.Wait(0.6f);
        Assert.False(Play.Active("Background.Menu"));
        Play.Click("T.3");
        Assert.True(Play.Active("Background.Menu"));
        Play.Click("T.4");
        Play.Wait(0.6f);
        Assert.False(Play.Active("Background.Test"));
        // Hiding the test background leaves Background.Menu active.
        Assert.True(Play.Active("Background.Menu"));
        Play.Click("T.5");
        Assert.True(Play.Active("Background.Test"));
    }

    [Fact]
    public void NotifyReachesTheListenersWithOrWithoutAParameter()
    {
        // The three buttons cover the three forms of Notify: no argument, a $ parameter and a
        // literal.
        Play.StartWith("<notifier name=\"Test.Notifier\" />" + Buttons("Notify(Test.Notifier)", "Notify(Test.Notifier,$Parameter.Gameplay.Level)", "Notify(Test.Notifier,Seven)"));
        IParameter received = null;
        Play.Find<TemplateNotifier>("Test.Notifier").OnNotify += p => received = p;

        // Without an argument the listener still gets a parameter, one whose value is empty.
        Play.Click("T.0");
        Assert.Equal("", received.Value);
        Play.Click("T.1");
        // A $ argument passes the parameter template itself.
        Assert.Same(Play.Find<TemplateParameter>("Parameter.Gameplay.Level"), received);
        Play.Click("T.2");
        // A literal arrives wrapped as a parameter whose string is that literal.
        Assert.Equal("Seven", received.ValueAsString);
    }

    [Fact]
    public void MusicCrossFadesOneAtATimeToItsParameterVolume()
    {
        // Music plays one track at a time at the volume of Parameter.System.Volume.Music, set to
        // 0.5 here.
        Play.StartWith(Buttons("PlayMusic(Music.Menu)", "PlayMusic(Music.Game)", "StopMusic"));
        Play.Find<TemplateParameter>("Parameter.System.Volume.Music").Value = 0.5f;
        AudioSource menu = Play.Find<TemplateMusic>("Music.Menu").audio, game = Play.Find<TemplateMusic>("Music.Game").audio;

        Play.Click("T.0");
        // After 1 s the fade-in has reached the full 0.5.
        Play.Wait(1);
        Assert.True(menu.isPlaying);
        Assert.Equal(0.5f, menu.volume);
        Play.Click("T.1");
        Play.Wait(0.25f);
        // 0.25 s into the cross-fade the menu track is near half of 0.5, so its fade-out takes
        // about 0.5 s. The game track waits for that fade-out to end before it starts.
        Assert.InRange(menu.volume, 0.2f, 0.3f);
        Assert.False(game.isPlaying);
        // After another 1 s the menu track is silent and the game track has started; one more
        // second brings the game track to 0.5.
        Play.Wait(1);
        Assert.Equal(0f, menu.volume);
        Assert.True(game.isPlaying);
        Play.Wait(1);
        Assert.Equal(0.5f, game.volume);
        Play.Click("T.2");
        // StopMusic fades the playing track to 0 within 0.6 s.
        Play.Wait(0.6f);
        Assert.Equal(0f, game.volume);
    }

    [Fact]
    public void PlaySoundPlaysAtItsParameterVolume()
    {
        Play.StartWith(Buttons("PlaySound(Sound.BarBreak)", "PlaySound(Sound.None)"));
        Play.Find<TemplateParameter>("Parameter.System.Volume.Sound").Value = 0.25f;
        AudioSource sound = Play.Find<TemplateSound>("Sound.BarBreak").audio;

        Play.Click("T.0");
        Assert.True(sound.isPlaying);
        Assert.Equal(0.25f, sound.volume);
        // An unknown sound logs an error naming it.
        Assert.Contains("can't find sound: Sound.None", Play.Errors(() => Play.Click("T.1")));
    }

    [Fact]
    public void QuitEndsTheExampleAndSavesTheSettings()
    {
        string folder = Path.Combine(Path.GetTempPath(), "wallgame-tests", System.Guid.NewGuid().ToString("N"));
        // A fixed folder lets the test read the saved preferences file afterwards.
        Play.Start(null, 1, folder);
        Play.Find<TemplateParameter>("Parameter.System.Volume.Sound").Value = 0.7f;
        TextReader input = System.Console.In;
        // The console input gives Program.Main a click on Button.Quit followed by the line board.
        // The original input is restored in finally, so later tests don't inherit this reader.
        System.Console.SetIn(new StringReader("click Button.Quit\nboard\n"));
        string output;
        try { output = Play.Output(() => Program.Main(new string[0])); } finally { System.Console.SetIn(input); }

        Assert.True(Application.isQuitting);
        Assert.DoesNotContain("#####", output);
        // Quitting saved the sound volume set above into PlayerPrefs.json.
        Assert.Contains("\"Parameter.System.Volume.Sound\":0.7", File.ReadAllText(Path.Combine(folder, "PlayerPrefs.json")));

        // Quit with a parameter delays quitting by that parameter's value, 1.0 s here: it has not
        // quit at 0.9 s and has quit by 1.1 s.
        Play.StartWith("<parameter name=\"Parameter.Test.Delay\" value=\"1.0\" />" + Buttons("Quit($Parameter.Test.Delay)"));
        Play.Click("T.0");
        Play.Wait(0.9f);
        Assert.False(Application.isQuitting);
        Play.Wait(0.2f);
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void LoadAsksTheEngineForTheLevel()
    {
        Play.StartWith(Buttons("Load(Level2)"));
        Assert.Contains("LoadLevelAdditive: Level2", Play.Output(() => Play.Click("T.0")));
    }

    [Fact]
    public void AdmobIsShownAndHiddenThroughThePlugin()
    {
        Play.StartWith(Buttons("ShowAdmob", "HideAdmob"));
        AdMobPlugin plugin = GameObject.Find("Admob").GetComponent<AdMobPlugin>();
        Assert.Equal("a00000000000000", plugin.publisherId);
        Assert.Equal(new[] { "TEST_DEVICE_1", "TEST_DEVICE_2" }, plugin.testDeviceIds);

        // Hiding comes first: HideAdmob deactivates the plugin's object, ShowAdmob reactivates it,
        // and each logs a line.
        Assert.Contains("AdMob: banner hidden", Play.Output(() => Play.Click("T.1")));
        Assert.False(plugin.gameObject.activeSelf);
        Assert.Contains("AdMob: banner shown", Play.Output(() => Play.Click("T.0")));
        Assert.True(plugin.gameObject.activeSelf);
    }

    [Fact]
    public void ParametersAreTypedRaiseChangesAndComeBackFromStorage()
    {
        string folder = Path.Combine(Path.GetTempPath(), "wallgame-tests", System.Guid.NewGuid().ToString("N"));
        Play.Start(null, 1, folder);
        // A parameter takes its type from its value text: 3 gives an integer, 0.5 a float and true
        // a boolean, while text or a missing value gives a string.
        Play.StartWith("<parameter name=\"P.Int\" value=\"3\" /><parameter name=\"P.Float\" value=\"0.5\" />"
            + "<parameter name=\"P.Bool\" value=\"true\" /><parameter name=\"P.Text\" value=\"text\" /><parameter name=\"P.Empty\" />");
        Assert.Equal(3, Play.Find<TemplateParameter>("P.Int").ValueAsInteger);
        Assert.Equal(0.5f, Play.Find<TemplateParameter>("P.Float").ValueAsFloat);
        Assert.True(Play.Find<TemplateParameter>("P.Bool").ValueAsBoolean);
        Assert.Equal("text", Play.Find<TemplateParameter>("P.Text").ValueAsString);
        Assert.True(Play.Find<TemplateParameter>("P.Empty").IsString);

        Application.persistentDataPath = folder;
        Play.Start(null, 1, folder);
        TemplateParameter volume = Play.Find<TemplateParameter>("Parameter.System.Volume.Sound");
        int changes = 0;
        // Setting the same value twice raises OnChange once, because only a change is reported.
        volume.OnChange += p => changes++;
        volume.Value = 0.3f;
        volume.Value = 0.3f;
        Assert.Equal(1, changes);
        // Quitting saves the storage, so the next start in the same folder reads 0.3 back, while
        // the music volume keeps its default of 1.0.
        Application.Quit();

        Play.Start(null, 1, folder);
        Assert.Equal(0.3f, Play.Find<TemplateParameter>("Parameter.System.Volume.Sound").Value);
        Assert.Equal(1.0f, Play.Find<TemplateParameter>("Parameter.System.Volume.Music").Value);
    }

    [Fact]
    public void LabelsShowTheirTextOrTheirParameter()
    {
        Play.StartWith("<label name=\"Label.Text\" bind=\"Label\" text=\"Hello\" />");
        Assert.Equal("Hello", Play.Find<TemplateLabel>("Label.Text").GetComponent<UILabel>().text);

        // Label.Win.Score follows the score parameter, so setting the parameter to 42 rewrites the
        // label's text at once.
        UILabel score = Play.Find<TemplateLabel>("Label.Win.Score").GetComponent<UILabel>();
        Assert.Equal("0", score.text);
        Play.Find<TemplateParameter>("Parameter.Gameplay.Score").Value = 42;
        Assert.Equal("42", score.text);
    }

    [Fact]
    public void OptionsApplyKeepsAndCancelRestoresTheValues()
    {
        Play.Start();
        TemplateParameter general = Play.Find<TemplateParameter>("Parameter.System.Volume.Sound");
        // The options menu holds its own copy of the sound volume parameter, and edits go to that
        // copy.
        TemplateParameter local = Play.Find<TemplateOptions>("Menu.Options").GetChildTemplate<TemplateParameter>("Parameter.System.Volume.Sound");

        Play.Click("Button.Options");
        Assert.Equal(1.0f, local.Value);
        local.Value = 0.5f;
        // Apply copies the local value to the general parameter and closes the menu.
        Play.Click("Button.Apply");
        Assert.False(Play.Active("Menu.Options"));
        Assert.Equal(0.5f, general.Value);

        Play.Click("Button.Options");
        local.Value = 0.2f;
        // Cancel leaves the general value alone and resets the local copy to it, so 0.2 goes back
        // to 0.5.
        Play.Click("Button.Cancel");
        Assert.Equal(0.5f, general.Value);
        Assert.Equal(0.5f, local.Value);
    }

    [Fact]
    public void CommandTemplatesRunFromCode()
    {
        Play.Start();
        // A command template can run without a button by calling Execute.
        Play.Find<TemplateCommand>("Command.Menu.Scores.Loose.Show").Execute();
        Assert.True(Play.Active("Menu.Scores.Loose"));
    }

    [Fact]
    public void ExampleScriptFindsItsNotifierRunsItsCommandAndSetsItsParameter()
    {
        Play.Start();
        // The example script, added after the scene is built, must find its notifier, run its
        // command and set its parameter within 0.1 s of play, logging no error.
        new GameObject("Example").AddComponent<TemplateExample>();
        Assert.Equal("", Play.Errors(() => Play.Wait(0.1f)));

        Assert.True(Play.Active("Menu.Scores.Win"));
        Assert.Equal(0.1f.ToString(), Play.Find<TemplateParameter>("Parameter.System.Volume.Sound").Value);
    }
}
