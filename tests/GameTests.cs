using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    private static BotController[] Bots() { return Object.FindObjectsOfType<BotController>(); }

    private static NodeController Node(int i, int j) { return Object.FindObjectOfType<MapGenerator>().GetNodes()[i, j]; }

    /// <summary>
    /// Index 10 - j puts j = 10 on the first line, so Row(10) is the top wall and Row(1) the bottom
    /// one.
    /// </summary>
    private static string Row(int j) { return Scene.Board().Split('\n')[10 - j]; }

    // Stops the bots at node (i, j), as a scene author would by setting their speed.
    private static void Freeze(int i, int j)
    {
        foreach (BotController bot in Bots())
        {
            bot.speed = 0;
            // Node (10, 8) lands at world (2.5, 3) by the node-to-world rule.
            bot.transform.position = new Vector3(i - 7.5f, j - 5, -1);
        }
        Play.Wait(0.1f);
    }

    private static void StartLevel()
    {
        Play.Start();
        Play.Click("Button.Play");
        // The 0.6 s wait runs past the half-second delay before the level begins.
        Play.Wait(0.6f);
    }

    // Presses on node (i, j), drags towards node (toI, toJ) and lets go.
    private static void Bar(int i, int j, int toI, int toJ)
    {
        Input.mouseDown = true;
        // At 64 pixels per node, node (5, 5) is pressed at (320, 320).
        Input.mousePosition = new Vector3(64 * i, 64 * j);
        Play.Wait(0.1f);
        Input.mousePosition = new Vector3(64 * toI, 64 * toJ);
        Play.Wait(0.1f);
        Input.mouseDown = false;
    }

    [Fact]
    public void StartBuildsTheFieldAndTheDemo()
    {
        Play.Start();

        Assert.Equal(16, Bots().Length);
        Assert.Equal("################", Row(10));
        // An 'o' is turned into '.' so only walls and open nodes are compared.
        Assert.Equal("#..............#", Row(9).Replace('o', '.'));
        Assert.Equal("################", Row(1));
        Assert.True(Play.Active("Panel.Main"));
        Assert.Equal(1f, GameObject.Find("Background.Menu").GetComponent<UIPanel>().alpha);
        Vector3 before = Bots()[0].transform.position;
        Play.Wait(1);
        // Bots already move on the main menu, before Play is clicked.
        Assert.NotEqual(before, Bots()[0].transform.position);
    }

    [Fact]
    public void PlayStartsLevelOneWithTwoBotsAfterHalfASecond()
    {
        Play.Start();
        Play.Click("Button.Play");
        Input.mouseDown = true;
        Input.mousePosition = new Vector3(320, 320);
        Play.Wait(0.2f);
        Assert.DoesNotContain('*', Scene.Board());

        // By 0.7 s after the click the still-held press shows a '*', which it did not at 0.2 s.
        Play.Wait(0.5f);
        Assert.Contains('*', Scene.Board());
        Assert.Equal(2, Bots().Length);
        Assert.False(Play.Active("Panel.Main"));
        Assert.Equal("1", Play.Label("Label.Level"));
        Assert.Equal("1", Play.Label("Label.Lives"));
        Assert.Equal("0", Play.Label("Label.Progress"));
    }

    [Fact]
    public void BarPreviewsGrowsAndFillsTheRegionWithoutBots()
    {
        StartLevel();
        Freeze(10, 8);
        Input.mouseDown = true;
        Input.mousePosition = new Vector3(320, 320);
        Play.Wait(0.1f);
        // 420 pixels is about 6.6 node widths, so the drag points right from node (5, 5).
        Input.mousePosition = new Vector3(420, 320);
        Play.Wait(0.1f);
        Assert.Equal("#----*---------#", Row(5));

        Input.mouseDown = false;
        Play.Wait(0.1f);
        // The bar grows from node 5 both ways: indices 4 to 6 at 0.1 s after release, 3 to 7 at
        // 0.6 s.
        Assert.Equal("#...===........#", Row(5));
        Play.Wait(0.5f);
        Assert.Equal("#..=====.......#", Row(5));
        Play.Wait(5);
        // Rows 5 and 3, on the side of the bar away from the bots on row 8, are now wall while row
        // 6 stays open.
        Assert.Equal("################", Row(5));
        Assert.Equal("################", Row(3));
        Assert.Equal("#..............#", Row(6));
        Assert.Equal("0.5", Play.Label("Label.Progress"));
        Assert.True(Object.FindObjectOfType<GameController>().GetScores() > 0);
    }

    [Fact]
    public void BotBreaksTheBarAndTheLastLifeEndsTheGame()
    {
        StartLevel();
        Freeze(8, 5);
        Bar(5, 5, 6, 5);
        Play.Wait(1.2f);
        // Each break takes a third of a life: 1 becomes 0.6666667, then 0.33333334, and the third
        // break ends the game.
        Assert.Equal("0.6666667", Play.Label("Label.Lives"));
        Assert.True(Play.Find<TemplateSound>("Sound.BarBreak").audio.isPlaying);
        Play.Wait(2);
        Assert.Equal("#####..........#", Row(5).Replace('o', '.'));

        // This bar starts on the pinned bot's own node (8, 5), so it breaks within 0.2 s.
        Bar(8, 5, 8, 6);
        Play.Wait(0.2f);
        Assert.Equal("0.33333334", Play.Label("Label.Lives"));
        Play.Wait(4);
        Bar(8, 5, 8, 6);
        Play.Wait(1);

        Assert.True(Play.Active("Menu.Scores.Loose"));
        // The lose menu shows GetScoresTotal, while the win menu shows GetScoresReal.
        Assert.Equal(Object.FindObjectOfType<GameController>().GetScoresTotal().ToString(), Play.Label("Label.Loose.Score"));
        Assert.NotEqual("0", Play.Label("Label.Loose.Score"));
        Assert.Equal("1", Play.Label("Label.Loose.Level"));
    }

    private static void Win()
    {
        // Bots pinned at (14, 9) stay above the bar drawn on row 8 from node (5, 8).
        Freeze(14, 9);
        Bar(5, 8, 6, 8);
        Play.Wait(6);
        Assert.True(Play.Active("Menu.Scores.Win"));
    }

    [Fact]
    public void ClearingEightyPercentWinsAndTheWinMenuLeadsOn()
    {
        StartLevel();
        Win();
        Assert.Equal("1", Play.Label("Label.Win.Level"));
        Assert.Equal("1", Play.Label("Label.Win.Stars"));
        Assert.Equal(Object.FindObjectOfType<GameController>().GetScoresReal().ToString(), Play.Label("Label.Win.Score"));

        Play.Click("Button.Next");
        Play.Wait(0.6f);
        Assert.Equal("2", Play.Label("Label.Level"));
        // Level 2 starts with one more bot than level 1 and an open row 5 again.
        Assert.Equal(3, Bots().Length);
        Assert.Equal("#..............#", Row(5).Replace('o', '.'));

        Win();
        Play.Click("Button.Win.Menu");
        Play.Wait(1);
        Assert.True(Play.Active("Panel.Main"));
        Assert.False(Play.Active("Menu.Scores.Win"));
        Assert.Equal(16, Bots().Length);
    }

    [Fact]
    public void RetryRestartsTheSameLevel()
    {
        StartLevel();
        Freeze(8, 5);
        Bar(5, 5, 6, 5);
        Play.Wait(2);
        Play.Click("Button.Retry");
        Play.Wait(0.6f);

        Assert.Equal("1", Play.Label("Label.Level"));
        Assert.Equal("1", Play.Label("Label.Lives"));
        Assert.Equal(2, Bots().Length);
        Assert.Equal("#..............#", Row(5).Replace('o', '.'));
    }

    [Fact]
    public void BotsMoveDiagonallyBounceAndMarkTheirNodes()
    {
        Play.Start();
        BotController bot = Bots()[0];
        bool bounced = false;
        Vector3 last = bot.transform.position, step = new Vector3();
        for (int frame = 0; frame < 300; frame++)
        {
            Engine.Step();
            Vector3 now = bot.transform.position, move = now - last;
            Assert.Equal(Mathf.Abs(move.x), Mathf.Abs(move.y), 4);
            // A bounce is a sign flip on either axis between consecutive frames; frame 0 is
            // skipped because step starts at zero.
            bounced |= frame > 0 && (Mathf.Sign(move.x) != Mathf.Sign(step.x) || Mathf.Sign(move.y) != Mathf.Sign(step.y));
            // The 6.76 bound is nodes 1 to 14 (i - 7.5 gives -6.5 to 6.5) plus 0.26; y likewise
            // covers nodes 2 to 9, that is -3 to 4.
            Assert.InRange(now.x, -6.76f, 6.76f);
            Assert.InRange(now.y, -3.26f, 4.26f);
            last = now;
            step = move;
        }
        Assert.True(bounced);
        // Rounding inverts the node-to-world rule to find the node under the bot.
        Assert.True(Node((int)System.Math.Round(last.x + 7.5f), (int)System.Math.Round(last.y + 5)).IsContainsBot);
    }

    [Fact]
    public void WallsBesideOpenNodesCarryDecorations()
    {
        StartLevel();
        Assert.NotNull(Node(0, 5).sideDecorations[1]);
        Assert.NotNull(Node(5, 1).sideDecorations[0]);
        Assert.Null(Node(0, 0).sideDecorations[0]);
        Assert.Null(Node(5, 1).sideDecorations[2]);

        Freeze(10, 8);
        Bar(5, 5, 6, 5);
        Play.Wait(6);
        // After the fill, slot 0 of (5, 1) is empty, while (5, 5), now wall beside open row 6,
        // holds a decoration.
        Assert.Null(Node(5, 1).sideDecorations[0]);
        Assert.NotNull(Node(5, 5).sideDecorations[0]);
        Assert.Null(Node(5, 4).sideDecorations[0]);
    }

    [Fact]
    public void StartingABarPlaysItsSound()
    {
        StartLevel();
        AudioSource source = Play.Find<TemplateSound>("Sound.BarStart").audio;
        Assert.False(source.isPlaying);
        Input.mouseDown = true;
        Input.mousePosition = new Vector3(320, 320);
        // One Engine.Step after the press is enough for the start sound to be playing.
        Engine.Step();
        Assert.True(source.isPlaying);
    }
}
