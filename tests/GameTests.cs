/*
 * xUnit builds a new GameTests for each test, so this setup runs before every test. It points the
 * console at a StringWriter so printed ad, sound, open and quit lines can be searched, clears the
 * quit flag, turns sound back on and rebuilds scene 1. PlayerPrefs, Time and the other engine
 * statics are not reset, so saved values other than Sound carry over between tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test loads scene 1 afresh through the example and plays it with its commands.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Application.hasQuit = false;
        // Without this, a test that turns sound off would leave it off for the next one.
        PlayerPrefs.SetInt("Sound", 1);
        Player.Load();
    }

    static CirleGenerator Game => CirleGenerator.Instance;
    static GameObject Ball => GameObject.Find("Sphere");
    static float BallZ => Ball.transform.position.z;
    static Transform Gem => GameObject.Find("diamond").transform;
    static string SoundSprite => Game.SoundButton.GetComponent<Image>().sprite.name;

    static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Player.Do(line);
        }
    }

    [Fact]
    public void StartShowsTheMenuAndLaysOutTheTunnel()
    {
        Assert.Equal("menu", Player.Panel());
        Assert.True(PlayerPrefs.HasKey("TotalCoins") && PlayerPrefs.HasKey("TopScores") && PlayerPrefs.HasKey("Removeads"));
        Assert.Equal(0, PlayerPrefs.GetInt("LastScores"));
        Transform tunnel = Game.transform;
        string colour = tunnel.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material.name;
        // The piece material is named circlemat/N. Cutting the prefix from "circlemat/7" leaves 7,
        // which must lie between 3 and 10.
        Assert.InRange(int.Parse(colour.Substring("circlemat/".Length)), 3, 10);
        Assert.Equal(8, tunnel.childCount);
        for (int i = 0; i < 8; i++)
        {
            Transform ring = tunnel.GetChild(i);
            // Rings stand 10 apart from z 0, so Ring 7 is at 70. Ring materials alternate 2, 1, 2,
            // 1 from Ring 0.
            Assert.Equal(10 * i, ring.position.z);
            Assert.Equal("circlemat/" + (i % 2 == 0 ? 2 : 1), ring.GetComponent<MeshRenderer>().material.name);
            for (int p = 0; p < ring.childCount; p++)
            {
                Assert.Equal(colour, ring.GetChild(p).GetComponent<MeshRenderer>().material.name);
            }
        }
        Assert.Equal("Sound_On_Sprite", SoundSprite);
        Assert.Equal(120, Gem.position.z);
        Assert.False(Ball.GetComponent<ColliderA>().acd.activeSelf);
    }

    [Fact]
    public void PlayHidesThePanelsAndStartsTheRun()
    {
        Do("click Play");
        Assert.Equal("none", Player.Panel());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.7f, Game.transform.GetChild(7).localEulerAngles.y, 0.001);
        float z = BallZ;
        Do("wait 1");
        // wait 1 is 60 frames, and 20 units in that second is the starting speed.
        Assert.Equal(20, BallZ - z, 0.01);
    }

    [Fact]
    public void TheRunRecyclesRingsAndMovesTheGemAhead()
    {
        // 0.6 s is 36 frames. By then Ring 0 must have moved from z 0 to 80, one spacing past Ring
        // 7, be hidden with its Animator off, share ring 1's piece colour, and the Last label must
        // read 1.
        Do("click Play", "wait 0.6");
        Transform ring = Game.transform.GetChild(0);
        Assert.Equal(80, ring.position.z);
        Assert.Equal(Game.transform.GetChild(1).GetChild(0).GetComponent<MeshRenderer>().material.name, ring.GetChild(0).GetComponent<MeshRenderer>().material.name);
        Assert.False(ring.gameObject.activeSelf || ring.GetComponent<Animator>().enabled);
        Assert.Equal("1", Player.Label("Last"));
        Do("wait 6.5");
        // By 7.1 s the gem has gone from 120 to 240, one step of 120 ahead.
        Assert.Equal(240, Gem.position.z);
    }

    [Fact]
    public void DragTurnsTheBallOnlyWhilePlaying()
    {
        Transform turn = GameObject.Find("GameObjectR").transform;
        // A drag before Play leaves the turn at 0. Click and drag then run three frames, matching
        // the ball's x angle of three times ballrotation, and a 60-pixel drag gives a 10-degree
        // turn.
        Do("drag 60");
        Assert.Equal(0, turn.eulerAngles.z);
        Do("click Play", "drag 60");
        Assert.Equal(10, turn.eulerAngles.z, 0.001);
        Assert.Equal(3 * Game.ballrotation, Ball.transform.localEulerAngles.x);
    }

    [Fact]
    public void SpeedRisesWithGameTime()
    {
        // Speed is measured over one second at 16 s and again at 51 s of play: 25 and then 30
        // units a second, up from 20.
        Do("click Play", "wait 16");
        float z = BallZ;
        Do("wait 1");
        Assert.Equal(25, BallZ - z, 0.01);
        Do("wait 34");
        z = BallZ;
        Do("wait 1");
        Assert.Equal(30, BallZ - z, 0.01);
    }

    [Fact]
    public void AGemIsCollected()
    {
        Do("click Play");
        int total = PlayerPrefs.GetInt("TotalCoins");
        float z = Gem.position.z;
        // One gem gives a sprite from the five, raises the coin label and TotalCoins by one, moves
        // the gem 120 further ahead, prints the diamond sound, and shows acd for under 0.2 s.
        Do("hit diamond");
        Assert.Contains(GameObject.Find("diamond").GetComponent<SpriteRenderer>().sprite.name, new[] { "Sa", "Sb", "Sc", "Sd", "Se" });
        Assert.Equal("1", Player.Label("Coin"));
        Assert.Equal(total + 1, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(z + 120, Gem.position.z);
        Assert.Contains("sound SoundDiamond", output.ToString());
        GameObject acd = Ball.GetComponent<ColliderA>().acd;
        Assert.True(acd.activeSelf);
        Do("wait 0.2");
        Assert.False(acd.activeSelf);
    }

    [Fact]
    public void ACubeEndsTheRun()
    {
        Do("click Play", "hit cube");
        Assert.True(Ball.transform.GetChild(0).gameObject.activeSelf);
        // Find returns null for inactive or removed objects, so none of the three particle systems
        // may still be active.
        Assert.Null(GameObject.Find("Particle System") ?? GameObject.Find("Particle System (1)") ?? GameObject.Find("Particle System (2)"));
        Assert.False(Ball.GetComponent<MeshRenderer>().enabled);
        Assert.Equal("game over", Player.Panel());
        Assert.Equal(0.99f, Time.timeScale);
        Assert.Equal(PlayerPrefs.GetInt("TotalCoins").ToString(), Player.Label("Coin"));
    }

    [Fact]
    public void AnAdRunsHalfASecondAfterGameOver()
    {
        // At time scale 0.99 a frame is 0.0165 s of game time. After the hit, wait 0.4 reaches
        // 0.396 s with no ad yet, and wait 0.2 more reaches 0.594 s.
        Do("click Play", "hit cube", "wait 0.4");
        Assert.DoesNotContain("StartApp ad", output.ToString());
        Do("wait 0.2");
        Assert.Contains("StartApp ad", output.ToString());
        Assert.Equal(0.98f, Time.timeScale);
    }

    [Fact]
    public void TheSoundButtonFlipsAndSaves()
    {
        Do("click Sound");
        Assert.Equal("Sound_Off_Sprite", SoundSprite);
        Assert.True(AudioListener.pause);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Do("click Sound");
        Assert.Equal("Sound_On_Sprite", SoundSprite);
        Assert.False(AudioListener.pause);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void TheExitDialogQuitsOrGoesBack()
    {
        Do("click exitgame");
        Assert.Equal("exit", Player.Panel());
        // The StartApp stub prints only after loadAd, so this line also shows that an ad had been
        // loaded.
        Assert.Contains("StartApp ad", output.ToString());
        Do("click No");
        Assert.Equal("menu", Player.Panel());
        Assert.False(Application.hasQuit);
        Do("click Yes");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void EscapeSwapsMenuAndExitAndPausesThePlay()
    {
        Do("escape");
        Assert.Equal("exit", Player.Panel());
        Do("escape");
        Assert.Equal("menu", Player.Panel());
        // Escape during a run pauses it: the time scale is 0.99, the exit panel shows, and a
        // waited second moves the ball not at all.
        Do("click Play", "escape");
        Assert.Equal(0.99f, Time.timeScale);
        Assert.Equal("exit", Player.Panel());
        float z = BallZ;
        Do("wait 1");
        Assert.Equal(z, BallZ);
        Do("click Play");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("none", Player.Panel());
        // Play starts the speed timer afresh; the one from before the pause steps no more.
        Do("wait 14.5");
        z = BallZ;
        Do("wait 0.4");
        // 0.4 s at the starting 20 a second is 8 units.
        Assert.Equal(8, BallZ - z, 0.01);
    }

    [Fact]
    public void TheBackKeyShowsTheStartAppAdElseQuits()
    {
        // The stub shows one ad per loadAd, so the second back press finds none loaded and the app
        // quits.
        Do("escape");
        Assert.Contains("StartApp ad", output.ToString());
        Assert.False(Application.hasQuit);
        Do("escape");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void ShareHandsASendIntentToTheActivity()
    {
        Do("click Share");
        // The expected text is what the Android stub prints for the void startActivity call. The
        // intent's string lists each call recorded on it, and GetStatic gives string fields their
        // own qualified names.
        Assert.Contains("currentActivity.startActivity(android.content.Intent [setAction(android.content.Intent.ACTION_SEND), setType(text/plain), "
            + "putExtra(android.content.Intent.EXTRA_SUBJECT,  : ), putExtra(android.content.Intent.EXTRA_TEXT, https://play.google.com/store/apps/details?id=com.example.ballgame)])", output.ToString());
    }

    [Fact]
    public void MoreGamesAndRateUsOpenTheStore()
    {
        Do("click More", "click RateUs");
        Assert.Contains("open https://play.google.com/store/apps/developer?id=Example+Studio", output.ToString());
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.ballgame", output.ToString());
    }

    [Fact]
    public void RestartLoadsTheSceneAgainAndKeepsTheSavedValues()
    {
        // Sound is turned off before the restart and must stay off after it, as must the saved top
        // score and coins.
        Do("click Play", "wait 1", "hit diamond", "click Sound");
        CirleGenerator before = Game;
        int top = PlayerPrefs.GetInt("TopScores");
        int coins = PlayerPrefs.GetInt("TotalCoins");
        Do("click Restart");
        Assert.NotSame(before, Game);
        Assert.Equal("menu", Player.Panel());
        Assert.Equal("0", Player.Label("Last"));
        Assert.Equal("Top : " + top, Player.Label("Top"));
        Assert.Equal(coins, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal("Sound_Off_Sprite", SoundSprite);
    }

    // The rules the jobs rest on.

    [Fact]
    public void ASecondCubeTouchAfterGameOverDoesNothing()
    {
        // 0.98 is the scale reached after the game-over ad, and a second cube hit must leave it
        // there.
        Do("click Play", "hit cube", "wait 1", "hit cube");
        Assert.Equal(0.98f, Time.timeScale);
    }

    [Fact]
    public void TheGameOverAdRunsOnce()
    {
        Do("click Play", "hit cube", "wait 1");
        StartApp.StartAppWrapper.loadAd();
        Game.ShowAdOnGameOver();
        // Splitting on the ad text gives one more piece than there are ads. So 2 means exactly one
        // ad, even after loadAd and a second ShowAdOnGameOver call.
        Assert.Equal(2, output.ToString().Split("StartApp ad").Length);
    }

    [Fact]
    public void TheScoreIsHalfTheRecycledRingsAndTopOnlyRises()
    {
        // A stored top of 1000 must survive a run that scores 2 in 1.5 s. Lowered to 1, it must
        // rise to the current score within the next six frames.
        PlayerPrefs.SetInt("TopScores", 1000);
        Do("click Play", "wait 1.5");
        Assert.Equal("2", Player.Label("Last"));
        Assert.Equal("Top : 1000", Player.Label("Top"));
        PlayerPrefs.SetInt("TopScores", 1);
        Do("wait 0.1");
        Assert.Equal("Top : 2", Player.Label("Top"));
    }
}
