/*
 * Drives the game end to end through Table by tapping named objects, then checks the globals, the
 * save in PlayerPrefs, the on-screen texts and the lines written to standard error. Each test gets
 * its own save file and a fresh ScoreServer, and Start builds the game on them. Type queues
 * console input before the tap that reads it. Logged counts exact lines in the captured error
 * stream. Parallel runs are switched off because PlayerPrefs.path, Console error and input, Global
 * and Host are process-wide, and concurrent tests would mix their saves and logs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, with a clean save and an empty score server.
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own server, disposed in
    /// Dispose.
    /// </summary>
    readonly ScoreServer scores = new ScoreServer();
    /// <summary>
    /// Receives everything written to standard error, so Logged can count the game's reported
    /// events.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    Table table;
    MoveCube game;

    public GameTests()
    {
        // A unique temporary file per test keeps one test's save from reaching another. Dispose
        // deletes it.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        Console.SetError(log);
    }

    public void Dispose()
    {
        scores.Dispose();
        File.Delete(PlayerPrefs.path);
    }

    /// <summary>
    /// Calling this twice in one test restarts the game on the same save file and server, which is
    /// how tests reload after posting scores.
    /// </summary>
    void Start(int width = 800, int height = 480)
    {
        table = new Table(scores.url, width, height);
        game = table.game;
    }

    /// <summary>
    /// The values are pasted into the XML as they are, so they must contain no double quote or
    /// angle bracket.
    /// </summary>
    static void Save(int balance, string name = "No Name", string country = "NO COUNTRY")
    {
        PlayerPrefs.SetString("SavedScore", "<GameScore><NickName Name=\"" + name + "\" /><GUID UnicID=\"u1\" /><BALANCE MoneySumm=\"" + balance +
            "\" /><GamerCountry Country=\"" + country + "\" /></GameScore>");
    }

    /// <summary>
    /// Passes 0 as Touch's second argument, the value other tests raise to drag lists. A false
    /// return fails the test, with the name as the message.
    /// </summary>
    void Tap(params string[] names)
    {
        foreach (string name in names) Assert.True(table.Touch(name, 0), name);
    }

    /// <summary>
    /// Replaces standard input with one line, which the game reads on the next tap that asks for
    /// text.
    /// </summary>
    void Type(string line)
    {
        Console.SetIn(new StringReader(line + "\n"));
    }

    /// <summary>
    /// Only whole lines equal to the argument count, so a longer line that contains it is ignored.
    /// </summary>
    int Logged(string line)
    {
        return log.ToString().Split(Environment.NewLine).Count(l => l == line);
    }

    static string DeadUrl()
    {
        // The using disposes the server before the URL is returned, so the address no longer
        // answers.
        using (ScoreServer closed = new ScoreServer()) return closed.url;
    }

    // Job 1
    [Fact]
    public void FirstLaunchShowsHelpAndStartsANewGame()
    {
        Start();
        Assert.False(game.MainCam.enabled);
        Assert.True(table.OnScreen(GameObject.Find("StartGame")));
        // With no save, play begins at 50 with a fresh UID, which is written into the save at
        // once.
        Assert.Equal(50, Global.Balance);
        Assert.NotEqual("", Global.UID);
        Assert.Contains(Global.UID, PlayerPrefs.GetString("SavedScore"));
        // 50 covers every chip up to 50 but not 100.
        Assert.Equal("1 5 10 50", Table.ChipButtons());
        Assert.Equal("Your place: 1", table.server.Place.text);
        Assert.Equal(1, Logged("Flurry banner shown Thimblerig at 0, 0"));
    }

    [Fact]
    public void SmallScreenGetsTheMobclixBanner()
    {
        Start(480, 320);
        Assert.True(game.MobClick1.active);
        // The expected 80 matches (480 − 320) / 2.
        Assert.Equal(1, Logged("Mobclix banner shown HTML5BANNER_320x50 at 80, 0"));
        Assert.Equal(0, Logged("Flurry banner shown Thimblerig at 0, 0"));
    }

    [Fact]
    public void SaveIsReadAtStartAndAnEmptyBalanceStartsOver()
    {
        Save(120, "Bob", "Norway");
        Start();
        Assert.Equal(("Bob", "Norway", "u1", 120), (game.NickName.text, Global.Country, Global.UID, Global.Balance));
        // Flag indexes seen across these tests: Norway 7, Germany 5, USA 8, NO COUNTRY 0.
        Assert.Equal(7, game.YourCountry.index);
        Assert.False(table.OnScreen(GameObject.Find("StartGame")));
        // A saved balance of 0 is treated like no save: the balance is back to 50 and a new UID
        // replaces u1.
        Save(0);
        Start();
        Assert.Equal(50, Global.Balance);
        Assert.NotEqual("u1", Global.UID);
    }

    [Theory]
    [InlineData(1, "1")]
    [InlineData(5, "1 5")]
    [InlineData(10, "1 5 10")]
    [InlineData(99, "1 5 10 50")]
    [InlineData(100, "1 5 10 50 100")]
    [InlineData(500, "1 5 10 50 100 500")]
    [InlineData(9999, "1 5 10 50 100 500 1000")]
    [InlineData(10000, "1 5 10 50 100 500 1000 10000")]
    public void ChipButtonsTheBalanceCantCoverAreHidden(int balance, string shown)
    {
        // A chip shows once the balance reaches its value. For example, 99 stops at 50, 100 adds
        // 100, and 9999 shows 1000 but not 10000.
        Save(balance);
        Start();
        Assert.Equal(shown, Table.ChipButtons());
    }

    // Job 2
    [Fact]
    public void StartGameTurnsTheCamerasOnAndMovesHelpAway()
    {
        Start();
        Tap("StartGame");
        Assert.True(game.MainCam.enabled && game.TextCam.enabled);
        // 100000 puts the help screen far outside the view.
        Assert.Equal(100000, game.HelpScreen.transform.localPosition.x);
    }

    // Job 3
    [Fact]
    public void ChipsMoveTheBalanceToTheBetAndChancelBetReturnsIt()
    {
        Save(100);
        Start();
        Tap("PLAY2", "Fishka_50");
        Assert.Equal((50, 50), (Global.Balance, Global.BET));
        Assert.Equal("50", table.ChipsOnTable());
        // The remaining 50 still covers the 50 chip but not 100, so the buttons don't change.
        Assert.Equal("1 5 10 50", Table.ChipButtons());
        Tap("Chancel Bet");
        Assert.Equal((100, 0, ""), (Global.Balance, Global.BET, table.ChipsOnTable()));
    }

    [Fact]
    public void TheChipStackIsTheBetSplitGreedily()
    {
        Save(20000);
        Start();
        // 500 × 3 + 50 + 10 + 5 = 1565 is shown as 1000, 500, 50, 10, 5. The stack is rebuilt from
        // the bet total, not from the chips tapped.
        Tap("PLAY2", "Fishka_500", "Fishka_500", "Fishka_500", "Fishka_50", "Fishka_10", "Fishka_5");
        Assert.Equal("1000 500 50 10 5", table.ChipsOnTable());
    }

    // Job 4
    [Fact]
    public void PlayShufflesAndN2PaysTwiceTheBet()
    {
        Save(100);
        Start();
        Tap("PLAY2", "Fishka_10", "Play");
        // One "Play" line per swap: 35 for the shuffle.
        Assert.Equal(35, Logged("Play"));
        Assert.Equal(GameRegim.WaitingTouch, game.GameMode);
        // 35 swaps are an odd permutation, so the cups can't stand as they began.
        Assert.NotEqual(new[] { "n1", "n2", "n3" }, new[] { game.Cube1, game.Cube2, game.Cube3 }.OrderBy(c => c.transform.localPosition.x).Select(c => c.name));
        // While the game waits for a cup, a chip tap changes neither the balance nor the bet.
        Tap("Fishka_1");
        Assert.Equal((90, 10), (Global.Balance, Global.BET));
        Tap("n2");
        // The win pays 2 × 10 on top of the 90 left: 110. The bet goes to 0, and the new balance
        // is saved.
        Assert.Equal((110, 0), (Global.Balance, Global.BET));
        Assert.Contains("MoneySumm=\"110\"", PlayerPrefs.GetString("SavedScore"));
    }

    [Fact]
    public void AnotherCupLosesTheBetAndN2IsLiftedAfter()
    {
        Save(100);
        Start();
        Tap("PLAY2", "Fishka_10", "Play", "n3");
        Assert.Equal((90, 0), (Global.Balance, Global.BET));
        Assert.Equal(1, Logged("EndUpAndDown2"));
        // After a loss the n2 cup is raised and lowered again, ending at y 0.
        Assert.Equal(0, game.Cube2.transform.localPosition.y);
    }

    [Fact]
    public void PlayWhileARoundIsPendingReturnsTheBet()
    {
        Save(100);
        Start();
        Tap("PLAY2", "Fishka_10", "Play", "Play");
        // A second Play during the round gives the 10 back, leaving 100 and no bet.
        Assert.Equal((100, 0), (Global.Balance, Global.BET));
    }

    [Theory]
    [InlineData(10, 3000, 0.251f)]
    [InlineData(0, 600000, 0.13f)]
    [InlineData(60, 6000, 0.195f)]
    [InlineData(200, 15000, 0.167f)]
    [InlineData(500, 15000, 0.14f)]
    [InlineData(1000, 15000, 0.127f)]
    [InlineData(10000, 15000, 0.09f)]
    [InlineData(50000, 15000, 0.05f)]
    public void GetTimeGivesTheSwapTimeOfEachBand(int bet, int balance, float time)
    {
        Start();
        // Set after Start, because starting the game loads Balance and BET from the save.
        Global.BET = bet;
        Global.Balance = balance;
        game.GetTime();
        // Compared to 3 decimal places.
        Assert.Equal(time, game.time, 3);
    }

    // Job 5
    [Fact]
    public void RePlayShufflesAgainAndX2DoublesTheBet()
    {
        Save(100);
        Start();
        Tap("PLAY2", "Fishka_10", "Play");
        Assert.True(table.OnScreen(game.Replay22) && table.OnScreen(game.X22));
        Tap("RePlay");
        // RePlay adds another 35 swaps, 70 in total, and keeps the 10 bet without taking more.
        Assert.Equal(70, Logged("Play"));
        Assert.Equal((90, 10), (Global.Balance, Global.BET));
        Tap("X2");
        // X2 moves another 10 from the balance into the bet.
        Assert.Equal((80, 20), (Global.Balance, Global.BET));
    }

    [Fact]
    public void X2StaysAwayWhenTheBalanceCantCoverIt()
    {
        Save(100);
        Start();
        // A bet of 60 leaves 40, which can't match another 60, so only RePlay is shown.
        Tap("PLAY2", "Fishka_50", "Fishka_10", "Play");
        Assert.True(table.OnScreen(game.Replay22));
        Assert.False(table.OnScreen(game.X22));
    }

    // Job 6
    [Fact]
    public void NicknameIsCutShownSavedAndPosted()
    {
        Start();
        Type("Bob the Magnificent");
        Tap("Inputname");
        // The name is cut to its first 12 characters.
        Assert.Equal("Bob the Magn", game.NickName.text);
        Assert.Equal("Bob the Magn", game.SprNick.text);
        Assert.Contains("Name=\"Bob the Magn\"", PlayerPrefs.GetString("SavedScore"));
        Assert.Equal("Bob the Magn", table.server.TopName1.text);
    }

    [Theory]
    [InlineData("No Name")]
    [InlineData("NoName")]
    [InlineData("")]
    [InlineData("      ")]
    public void DefaultAndBlankNicknamesAreNotPosted(string name)
    {
        Start();
        Type(name);
        Tap("EnterName");
        // The name is still stored, but no PostScore line is logged for it.
        Assert.Equal(name, Global.NikName);
        Assert.Equal(0, Logged("PostScore"));
    }

    // Job 7
    [Fact]
    public void ATappedCountryShowsItsFlagAndIsSaved()
    {
        Start();
        Tap("EnterCountry");
        Assert.Equal(GameRegim.RollCountry, game.GameMode);
        Tap("Germany");
        // The choice also moves the name-and-top screen to x 0 and returns to WaitingTouch.
        Assert.Equal(("Germany", 5), (Global.Country, game.YourCountry.index));
        Assert.Contains("Country=\"Germany\"", PlayerPrefs.GetString("SavedScore"));
        Assert.Equal(0, game.StolTopAndName.transform.position.x);
        Assert.Equal(GameRegim.WaitingTouch, game.GameMode);
    }

    [Fact]
    public void TheCountryListIsHeldInItsBoundsAndADragPicksNothing()
    {
        Start();
        Tap("EnterCountry");
        // A long drag either way stops at a bound: 11000 one way, 80 the other.
        Assert.True(table.Touch("CountryPage", 10000));
        Assert.Equal(11000, game.CountryList2.transform.localPosition.y);
        Assert.True(table.Touch("CountryPage", -10000));
        Assert.Equal(80, game.CountryList2.transform.localPosition.y);
        // A 20-unit drag over a country chooses nothing, so the country stays as it was.
        Assert.True(table.Touch("Germany", 20));
        Assert.Equal("NO COUNTRY", Global.Country);
    }

    // Job 8, through the score server stand-in: posted scores give the place and the top three.
    [Fact]
    public void TopReturnsTheBetAndShowsTheTopThree()
    {
        Start();
        table.server.PostScore("Ann", "a", 300, "Norway");
        table.server.PostScore("Ben", "b", 200, "USA");
        table.server.PostScore("Cid", "c", 100, "NO COUNTRY");
        // Restarting reloads from the server. The player's 50 sits below the three posted scores,
        // so the place is 4.
        Start();
        Assert.Equal("Your place: 4", table.server.Place.text);
        Tap("PLAY2", "Fishka_10", "Top");
        // Top returns the 10 bet to the balance.
        Assert.Equal((50, 0), (Global.Balance, Global.BET));
        Assert.Equal(0, game.StolTop.transform.position.x);
        ServerWork s = table.server;
        // Each row reads name, "$ balance", then flag index.
        Assert.Equal("Ann $ 300 7 Ben $ 200 8 Cid $ 100 0", string.Join(" ", s.TopName1.text, s.TopBalance1.text, s.TopFlag1.index,
            s.TopName2.text, s.TopBalance2.text, s.TopFlag2.index, s.TopName3.text, s.TopBalance3.text, s.TopFlag3.index));
        Tap("Back");
        Assert.Equal(0, game.StolGame.transform.position.x);
    }

    [Fact]
    public void TopWithOnePlayerFillsItsRowAndLoads()
    {
        Start();
        table.server.PostScore("Ann", "a", 300, "Norway");
        Tap("PLAY2", "Top");
        ServerWork s = table.server;
        // The empty second name gives the double space, and its balance text is just "$ ".
        Assert.Equal("Ann $ 300 7  $ ", string.Join(" ", s.TopName1.text, s.TopBalance1.text, s.TopFlag1.index, s.TopName2.text, s.TopBalance2.text));
        Assert.Equal(SaveRegim.GoodLoad, Global.SaveMode);
    }

    [Fact]
    public void TheTopListScrollsWithinItsBounds()
    {
        Start();
        Tap("PLAY2", "Top");
        Assert.True(table.Touch("TopList", 1000));
        // Both lists move together, and each scroll stops at 232 one way and −200 the other.
        Assert.Equal(232, game.TList.transform.localPosition.y, 3);
        Assert.Equal(232, game.TPList.transform.localPosition.y, 3);
        Assert.True(table.Touch("TopList", -1000));
        Assert.Equal(-200, game.TList.transform.localPosition.y, 3);
    }

    // Job 9
    [Fact]
    public void ScreenButtonsMoveBetweenTheScreens()
    {
        Start();
        Tap("PLAY2", "Fishka_10", "Exit");
        // Exit returns the bet as well before showing the name-and-top screen.
        Assert.Equal((50, 0, 0f), (Global.Balance, Global.BET, game.StolTopAndName.transform.position.x));
        Tap("EXIT2");
        Assert.Equal(0, game.StolExit.transform.position.x);
        Assert.Equal(1, Logged("Flurry banner destroyed"));
        Tap("No");
        Assert.Equal(0, game.StolTopAndName.transform.position.x);
        // Coming back with No shows the banner again, its second showing in this test.
        Assert.Equal(2, Logged("Flurry banner shown Thimblerig at 0, 0"));
        Tap("EXIT2", "Yes");
        // The final post carries a hash of 32 lowercase hex digits.
        Assert.Matches("score server: CasinoAddDT.php .*&hash=[0-9a-f]{32}&", log.ToString());
        Assert.True(Host.quitting);
    }

    // Job 10
    [Theory]
    [InlineData(100, "Bob", "Your place: 1")]
    [InlineData(101, "Bob\nBob", "Your place: 2")]
    public void NewGameDeletesALowScoreFirst(int balance, string names, string place)
    {
        Save(balance, "Bob");
        Start();
        // A server row for the same UID as the save, with the saved balance.
        table.server.PostScore("Bob", "u1", balance, "NO COUNTRY");
        Tap("PLAY2", "NewGame");
        Assert.Equal(50, Global.Balance);
        Assert.NotEqual("u1", Global.UID);
        // At 100 the old row is deleted, leaving only the new Bob in first place. At 101 it stays,
        // so two Bobs are listed and the new 50 comes second.
        Assert.Equal((names, place), (game.TList.text, table.server.Place.text));
    }

    // Job 11
    [Fact]
    public void AFailedSaveIsRetriedUntilTheServerTakesIt()
    {
        Start();
        string url = table.server.addScoreUrl;
        // Points score posting at a closed server, so every post of the name fails.
        table.server.addScoreUrl = DeadUrl() + "CasinoAddScoreCountry.php";
        Type("Bob");
        Tap("Inputname");
        Assert.True(Logged("PostScore") > 2);
        // GT2 shows the save state, which the retries turn between NotGoodSave and WaitSave.
        Assert.Contains("NotGoodSave", Enumerable.Range(0, 4).Select(i => { Host.Frame(1 / 60f); return game.GT2.text; }));
        table.server.addScoreUrl = url;
        // With the working address back, Settle lets the retries finish, and Bob reaches the list.
        table.Settle();
        Assert.Equal("Bob", game.TList.text);
    }

    [Fact]
    public void AServerThatDoesNotAnswerLeavesTheTextsAndRetriesTheLoad()
    {
        // With the server closed before start, every request fails.
        scores.Dispose();
        Start();
        Assert.Equal("Your place: -", table.server.Place.text);
        Assert.Equal("No Internet Connection.", game.TList.text);
        Assert.Equal("-", game.TPList.text);
        // More than two GetTOP lines show the load is being retried.
        Assert.True(Logged("GetTOP") > 2);
    }

    // Job 12
    [Fact]
    public void LinksLogTheirEventAndOpenTheStore()
    {
        Start();
        Tap("PLAY2", "AddHexagon", "Exit", "EXIT2", "MoreGame");
        Assert.Equal(1, Logged("Flurry event Hexagon"));
        Assert.Equal(1, Logged("OpenURL market://details?id=com.garvovo.hexagon"));
        Assert.Equal(1, Logged("Flurry event MoreGame"));
        Assert.Equal(1, Logged("OpenURL https://play.google.com/store/apps/developer?id=EVLAFEN+Studio"));
        // Leaving through MoreGame still posts the score first.
        Assert.Contains("score server: CasinoMoreAddScore.php", log.ToString());
        Tap("Mark");
        Assert.Equal(1, Logged("Flurry event Mark"));
        Assert.Equal(1, Logged("OpenURL market://details?id=com.garvovo.whereisthemoney"));
        // Mark opens its store page and then quits the game.
        Assert.True(Host.quitting);
    }

    // Job 13
    [Fact]
    public void TheFlurrySessionRunsFromAwakeToQuit()
    {
        Start();
        Assert.Equal(1, Logged("Flurry session started"));
        Assert.Equal(1, Logged("Flurry event StartGame (timed)"));
        Host.Quit();
        // Quitting ends the timed StartGame event before the session itself.
        Assert.Equal(1, Logged("Flurry timed event ended StartGame"));
        Assert.Equal(1, Logged("Flurry session ended"));
    }

    // Job 14
    [Fact]
    public void TheBannerIsRenewedEveryThirtySecondsWhileItsObjectLives()
    {
        // The small screen keeps the start-up banner from logging a Flurry showing, so the counts
        // below come from the new Banner object alone.
        Start(480, 320);
        GameObject banner = new GameObject("Banner");
        banner.AddComponent<BanerController>();
        // 60 × 61 frames at 1/60 s are 61 seconds. Three showings and two removals fit one showing
        // at start and a renewal at 30 and 60 seconds.
        for (int frame = 0; frame < 60 * 61; frame++) Host.Frame(1 / 60f);
        Assert.Equal(3, Logged("Flurry banner shown Thimblerig at 0, 0"));
        Assert.Equal(2, Logged("Flurry banner destroyed"));
        UnityEngine.Object.Destroy(banner);
        for (int frame = 0; frame < 60 * 31; frame++) Host.Frame(1 / 60f);
        // After the object is destroyed, 31 more seconds bring no further showing.
        Assert.Equal(3, Logged("Flurry banner shown Thimblerig at 0, 0"));
    }

    // Job 15
    [Fact]
    public void AnimationEventsPlayTheClipAndEmitTheEffect()
    {
        Start();
        GameObject character = new GameObject("Character");
        Player player = character.AddComponent<Player>();
        player.character = character.AddComponent<exSprite>();
        player.character.spanim = character.AddComponent<exSpriteAnimation>();
        SpAnimEventHandle handle = character.AddComponent<SpAnimEventHandle>();
        handle.fx = character.AddComponent<ParticleEmitter>();
        // SendMessage with an argument hands "Walk" to the receiver, which the sprite animation
        // records as playing.
        character.SendMessage("PlaySpriteAnim", "Walk");
        character.SendMessage("ShowEffect");
        Assert.Equal("Walk", player.character.spanim.playing);
        Assert.Equal(1, handle.fx.emitted);
    }
}
