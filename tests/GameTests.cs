// One test for each thing the player does, driven through the example's commands, then the error paths
// that those rest on. The engine's state is static, so the tests run one at a time.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs against a fresh Example.Start() from the constructor and drives it with text
/// commands. Console output is captured, so calls to the Android bridge, printed with an "Android:
/// " prefix, can be searched and counted.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own writer. Console output,
    /// including the stub's Debug.Log, goes here.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Console is redirected before Example.Start so that start-up output is caught too, such as
    /// the single showAdInGame(main) that the sign-in test counts.
    /// </summary>
    public GameTests()
    {
        System.Console.SetOut(output);
        Example.Start();
    }

    /// <summary>
    /// Feeds each command to Example.Run in order. The commands used here are click, wait, touch,
    /// stay and key.
    /// </summary>
    static void Play(params string[] lines)
    {
        foreach (var line in lines) Example.Run(line);
    }

    /// <summary>
    /// A null result from Find is taken to mean the object is hidden or destroyed.
    /// </summary>
    static bool Shown(string path) => GameObject.Find(path) != null;
    /// <summary>
    /// Reads the saved fruit count with a default of 1, which matches the ": 1" the menu shows on a
    /// fresh start.
    /// </summary>
    static int Fruits => PlayerPrefs.GetInt("Fruits", 1);
    /// <summary>
    /// Looks the player up by tag on every use, so it follows the new clone after a restart or a
    /// scene load.
    /// </summary>
    static Player P => GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
    /// <summary>
    /// Escapes the text so that parentheses in call names such as showAdInGame(main) match
    /// literally, then counts the matches in all output so far.
    /// </summary>
    int Count(string text) => Regex.Matches(output.ToString(), Regex.Escape(text)).Count;

    // World 1 with its add-life panel answered, so that time goes on.
    static void InWorld() => Play("click Canvas World1", "click Canvas close");

    [Fact]
    public void MenuStartsWithFruitsSoundLockAndCharacterOne()
    {
        Assert.Equal(": 1", Get<Text>("Canvas/fruits").text);
        Assert.True(Shown("Canvas/soundOn") && !Shown("Canvas/soundOff"));
        Assert.True(Shown("Canvas/lockedWorld") && Shown("Canvas/selected1") && !Shown("Canvas/selected2"));
        // zhonggao is expected to be shown at 1.9 seconds and gone by 2.1.
        Play("wait 1.9");
        Assert.True(Shown("zhonggao"));
        Play("wait 0.2");
        Assert.False(Shown("zhonggao"));
    }

    [Fact]
    public void DailySignInOpensOnceADayAndGives200Fruits()
    {
        // Count is used rather than Contains, so a second start-up ad call would fail the test.
        Assert.Equal(1, Count("Android: showAdInGame(main)"));
        Play("click Canvas/qdpanel viewqiandao");
        Assert.Contains("Android: showVideoInGame()", output.ToString());
        // 1 starting fruit plus the 200 the sign-in video gives makes 201.
        Assert.Equal(201, Fruits);
        Assert.Equal(System.DateTime.Now.ToString("yyyyMMdd"), PlayerPrefs.GetString("newday"));
        Assert.False(Shown("Canvas/qdpanel"));
        // Today's date is already stored under newday, so the later return to the menu is expected
        // not to reopen the panel.
        Play("click Canvas World1", "click Canvas MainMenu", "wait 0.1");
        Assert.False(Shown("Canvas/qdpanel"));
    }

    [Fact]
    public void SoundMutesMenuAndWorlds()
    {
        Play("click Canvas Sound");
        Assert.True(Get<AudioSource>("Canvas/background").mute);
        Assert.True(Shown("Canvas/soundOff") && !Shown("Canvas/soundOn"));
        Play("click Canvas World1", "wait 0.1");
        Assert.True(Get<AudioSource>("Canvas/jumping").mute);
        // The mute set in the menu is expected to carry into World 1's jumping source. A second
        // Sound click back in the menu unmutes again.
        Play("click Canvas MainMenu", "click Canvas Sound");
        Assert.False(Get<AudioSource>("Canvas/click").mute);
    }

    [Fact]
    public void SelectedCharacterIsMarkedAndSpawns()
    {
        Play("click Canvas CharacterSelector");
        Assert.True(Shown("Canvas/characterSelectorMenu"));
        Play("click Canvas Select2");
        Assert.True(Shown("Canvas/selected2") && !Shown("Canvas/selected1"));
        Play("click Canvas NewGame", "click Canvas Close");
        Assert.False(Shown("Canvas/characterSelectorMenu") || Shown("Canvas/levelSelector"));
        // The character chosen in the menu decides which clone spawns: Select2 gives
        // Player2(Clone). The short wait lets the world finish spawning.
        Play("click Canvas World1", "wait 0.1");
        Assert.True(Shown("Player2(Clone)"));
    }

    [Fact]
    public void ShopSellsCharactersForFruitAndVideo()
    {
        // 6000 covers both purchases: Buy1 costs 2000 (6000 to 4000) and Buy3 costs the remaining
        // 4000 (to 0).
        PlayerPrefs.SetInt("Fruits", 6000);
        Play("click Canvas Buy1");
        Assert.Equal(4000, Fruits);
        Assert.False(Shown("Canvas/buy1"));
        Play("click Canvas Buy3");
        Assert.Equal(0, Fruits);
        Assert.False(Shown("Canvas/buy3"));
        // Buy2 has no fruit price. It opens play3panel instead, and its video stores "bought"
        // under the Player3 key.
        Play("click Canvas Buy2");
        Assert.True(Shown("Canvas/play3panel"));
        Play("click Canvas viewgetplay");
        Assert.Equal("bought", PlayerPrefs.GetString("Player3"));
        Assert.False(Shown("Canvas/buy2") || Shown("Canvas/play3panel"));
    }

    [Fact]
    public void VideoGives200FruitsInMenuAndWorld()
    {
        // With only 1 fruit, Buy3 opens nocoinpanel. Its video adds 200 (1 to 201), and the
        // world's viewcoin adds another 200 (to 401).
        Play("click Canvas Buy3", "click Canvas viewgetcoin");
        Assert.Equal(201, Fruits);
        Assert.False(Shown("Canvas/nocoinpanel"));
        Play("click Canvas World1", "click Canvas viewcoin");
        Assert.Equal(401, Fruits);
    }

    [Fact]
    public void WorldsLoadAndWorldTwoUnlocksFor500()
    {
        Play("click Canvas NewGame");
        Assert.True(Shown("Canvas/levelSelector"));
        // 600 minus the 500 unlock price leaves 100. World is then saved as 1, and the locked text
        // is expected to show the price message.
        PlayerPrefs.SetInt("Fruits", 600);
        Play("click Canvas LockedWorld", "click Canvas Removetext");
        Assert.Equal(100, Fruits);
        Assert.Equal(1, PlayerPrefs.GetInt("World"));
        Assert.False(Shown("Canvas/lockedWorld"));
        Assert.Equal("购买需要500个水果", Get<Text>("Canvas/lockedText").text);
        // World 2 loads build index 2 and World 1 loads index 1, while the main menu is index 0.
        Play("click Canvas World2");
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Play("click Canvas MainMenu", "click Canvas World1");
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void RemoveAdsOnlyOnAPaidAnswer()
    {
        // Clicking buy only starts the purchase: showads stays 0 and the ads object stays shown.
        // Only buysuccess("removeads") sets showads to 1 and hides the banner.
        Play("click Canvas buy");
        Assert.Contains("Android: startbuy(removeads)", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("showads"));
        Assert.True(Shown("Canvas/ads"));
        UIData._Instance.buysuccess("removeads");
        Assert.Equal(1, PlayerPrefs.GetInt("showads"));
        Assert.Contains("Android: hideBannerInGame()", output.ToString());
        Assert.False(Shown("Canvas/ads"));
    }

    [Fact]
    public void ExitEndsTheGame()
    {
        // Host.quit is the flag that the stub's Application.Quit sets.
        Play("click Canvas Exit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void AndroidBridge()
    {
        var ui = UIData._Instance;
        ui.ShowYinsi();
        ui.ShowAdZS();
        ui.ShowAdBN();
        ui.UnityStar();
        ui.QuitGame();
        // Each bridge method is expected to print its Android call. The array lists these calls in
        // the order the methods are called.
        foreach (var call in new[] { "showys()", "exitGame(2)", "showBannerInGame()", "JavaStar()", "QuitGame()" })
            Assert.Contains("Android: " + call, output.ToString());
        Assert.True(Host.quit);
        GameObject.Find("UIData").SendMessage("SwitchPay", "7");
        // After "7" and then "off", Switch is expected to stay 7, so text that is not a number
        // leaves the last value in place.
        GameObject.Find("UIData").SendMessage("SwitchPay", "off");
        Assert.Equal(7, ui.Switch);
        // After a round trip through World 1, the menu is expected to hold the same single UIData
        // instance as before.
        Play("click Canvas World1", "click Canvas MainMenu", "wait 0.1");
        Assert.Same(ui, UIData._Instance);
        Assert.Single(Object.FindObjectsOfType<UIData>());
        // Two consecutive calls are expected to give true and then false, so the first call of a
        // day uses up the new day.
        Assert.True(UIData.isNewDay());
        Assert.False(UIData.isNewDay());
        Assert.False(ui.Probability(1));
        Assert.True(ui.Probability(101));
    }

    [Fact]
    public void LevelStartsWithTheAddLifePanel()
    {
        // World 1 opens noleftpanel with timeScale at 0 until the panel is answered.
        Play("click Canvas World1", "wait 0.1");
        Assert.True(Shown("Player1(Clone)") && Shown("Canvas/noleftpanel"));
        Assert.Equal(0, Time.timeScale);
        // With 101 fruits, buyleft spends 100 (leaving 1), raises life from 3 to 5 and restores
        // time. The viewleft video then adds 2 more (to 7).
        PlayerPrefs.SetInt("Fruits", 101);
        Play("click Canvas buyleft");
        Assert.Equal(5, P.life);
        Assert.Equal(1, Fruits);
        Assert.Equal(1, Time.timeScale);
        Play("click Canvas viewleft");
        Assert.Equal(7, P.life);
        Play("click Canvas Pause", "click Canvas close");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PlayerRunsJumpsAndLandsWhileTheCameraFollows()
    {
        // Running right for a second carries the player past x = 4. The camera is expected to
        // trail by at most one unit.
        InWorld();
        Play("click Canvas Right", "wait 1");
        var x = P.transform.position.x;
        Assert.True(x > 4);
        Assert.InRange(GameObject.Find("Main Camera").transform.position.x, x - 1, x);
        // Running left reverses the motion and flips localScale.x negative.
        Play("click Canvas Left", "wait 0.5");
        Assert.True(P.transform.position.x < x && P.transform.localScale.x < 0);
        // NoMove stops horizontal motion, so after landing x is unchanged and y is back at 0 with
        // the jump flag cleared.
        Play("click Canvas NoMove", "click Canvas Jump", "wait 0.3");
        x = P.transform.position.x;
        Assert.True(P.transform.position.y > 1 && P.GetComponent<Animator>().GetBool("jump"));
        Play("wait 2");
        Assert.Equal(0, P.transform.position.y);
        Assert.Equal(x, P.transform.position.x);
        Assert.False(P.GetComponent<Animator>().GetBool("jump"));
        // The Space key is expected to jump just as the Jump button does.
        Play("key Space", "wait 0.3");
        Assert.True(P.transform.position.y > 1);
    }

    [Fact]
    public void HeartsFollowLifeAndMenusShowFruits()
    {
        InWorld();
        Play("wait 0.1");
        // With 3 lives, heart3 shows and heart4 does not. One spike hit then hides heart3.
        Assert.True(Shown("Canvas/heart3") && !Shown("Canvas/heart4"));
        Play("touch Player1(Clone) Scene1(Clone)/Spikes");
        Assert.True(Shown("Canvas/heart2") && !Shown("Canvas/heart3"));
        Play("click Canvas Pause");
        Assert.Equal(": 1", Get<Text>("Canvas/pauseMenu/fruitsMenu").text);
    }

    [Fact]
    public void AppleGivesOneFruitOnce()
    {
        InWorld();
        // The second touch adds nothing, so 1 plus one fruit gives 2. The apple is expected to
        // play its collected animation and be gone within 0.5 seconds.
        Play("touch Player1(Clone) Scene1(Clone)/Apple", "touch Player1(Clone) Scene1(Clone)/Apple");
        Assert.Equal(2, Fruits);
        Assert.True(Get<AudioSource>("Canvas/fruits").isPlaying);
        Assert.True(Get<Animator>("Scene1(Clone)/Apple").GetBool("collected"));
        Play("wait 0.5");
        Assert.False(Shown("Scene1(Clone)/Apple"));
    }

    [Fact]
    public void SpikesHitOnceEveryTwoSeconds()
    {
        InWorld();
        // The first touch hits (3 to 2). A stay within 1.9 seconds does nothing, but a stay at 2.0
        // seconds hits again (to 1).
        Play("touch Player1(Clone) Scene1(Clone)/Spikes", "stay Player1(Clone) Scene1(Clone)/Spikes", "wait 1.9");
        Assert.Equal(2, P.life);
        Play("wait 0.1", "stay Player1(Clone) Scene1(Clone)/Spikes");
        Assert.Equal(1, P.life);
    }

    [Fact]
    public void FireHurtsOnlyWhileOn()
    {
        InWorld();
        // A touch while the fire is off costs no life, even after it turns on by 3 seconds. Two
        // touches while it is on cost one life, not two.
        Play("touch Player1(Clone) Scene1(Clone)/Fire", "wait 3");
        Assert.Equal(3, P.life);
        Assert.True(Get<Animator>("Scene1(Clone)/Fire").GetBool("on"));
        Play("touch Player1(Clone) Scene1(Clone)/Fire", "touch Player1(Clone) Scene1(Clone)/Fire");
        Assert.Equal(2, P.life);
    }

    [Fact]
    public void EnemiesMoveTurnShootAndHurt()
    {
        // The flying enemy moves right past x = 15 and turns shortly after 1.9 seconds. The
        // Bullet1 found then has dir 1.
        InWorld();
        var flying = GameObject.Find("Scene1(Clone)/FlyingEnemy").transform;
        Play("wait 1.9");
        Assert.True(flying.position.x > 15 && flying.localScale.x > 0);
        Play("wait 0.2");
        Assert.True(flying.localScale.x < 0);
        Assert.Equal(1, GameObject.Find("Bullet1(Clone)").GetComponent<Bullet>().dir);
        // The static running enemy starts still and facing left. It is expected to fire Bullet2 by
        // 2.6 seconds and to run at speed 2 by 3.6 seconds.
        var running = Get<Enemy>("Scene1(Clone)/StaticRunningEnemy");
        Assert.True(running.direction < 0 && running.speed == 0);
        Play("wait 0.5");
        Assert.True(Shown("Bullet2(Clone)"));
        Play("wait 1");
        Assert.Equal(2, running.speed);
        // Touching the running enemy costs one life, and the bullet touched right after costs
        // none. A second enemy touch a second later costs one more.
        Play("touch Player1(Clone) Scene1(Clone)/RunningEnemy", "touch Player1(Clone) Bullet1(Clone)");
        Assert.Equal(2, P.life);
        Play("wait 1", "touch Player1(Clone) Scene1(Clone)/RunningEnemy");
        Assert.Equal(1, P.life);
        // Life 1 has opened the last-life panel, so close answers it. By then the running enemy
        // faces right, and so does Bullet2.
        Play("click Canvas close", "wait 1");
        Assert.True(running.direction > 0 && GameObject.Find("Bullet2(Clone)").transform.localScale.x > 0);
    }

    [Fact]
    public void BulletHitsOnceAndIsGone()
    {
        // Bullet1 exists by 0.5 seconds and is expected to cover more than 3 units in the next 0.5
        // seconds.
        InWorld();
        Play("wait 0.5");
        var first = GameObject.Find("Bullet1(Clone)");
        var start = first.transform.position.x;
        Play("wait 0.5");
        Assert.True(first.transform.position.x > start + 3);
        // Two touches cost one life, and the bullet is expected to be destroyed within a second.
        // Assert.False relies on the destroyed object converting to false.
        Play("touch Player1(Clone) Bullet1(Clone)", "touch Player1(Clone) Bullet1(Clone)");
        Assert.Equal(2, P.life);
        Play("wait 1");
        Assert.False(first);
        Play("wait 0.5");
        // A bullet that hits nothing is expected to stay alive 1.8 seconds after it is found and
        // to be gone by 1.9.
        var missed = GameObject.Find("Bullet1(Clone)");
        Play("wait 1.8");
        Assert.True(missed);
        Play("wait 0.1");
        Assert.False(missed);
    }

    [Fact]
    public void StompThrowsThePlayerUpAndKillsTheEnemy()
    {
        InWorld();
        var enemy = GameObject.Find("Scene1(Clone)/RunningEnemy");
        // Touching the Head child, even twice, throws the player up at 14 to 15 units per second
        // with no damage. The enemy falls below y = 0 and is destroyed between 4.1 and 4.2
        // seconds.
        Play("touch Player1(Clone) Scene1(Clone)/RunningEnemy/Head", "touch Player1(Clone) Scene1(Clone)/RunningEnemy/Head");
        Assert.InRange(P.GetComponent<Rigidbody2D>().velocity.y, 14, 15);
        Assert.Equal(3, P.life);
        Play("wait 1");
        Assert.True(enemy.transform.position.y < 0);
        Play("wait 3.1");
        Assert.True(enemy);
        Play("wait 0.1");
        Assert.False(enemy);
    }

    [Fact]
    public void LastLifeOpensThePanelAndDeathEndsTheGame()
    {
        InWorld();
        // Two spike hits two seconds apart take life from 3 to 1. That opens noleftpanel and stops
        // time.
        Play("touch Player1(Clone) Scene1(Clone)/Spikes", "wait 2", "touch Player1(Clone) Scene1(Clone)/Spikes");
        Assert.True(Shown("Canvas/noleftpanel"));
        Assert.Equal(0, Time.timeScale);
        // The third hit, after the panel is closed, leaves the player present 0.9 seconds later.
        // By 1.1 seconds the player is removed and the game-over menu is shown, followed by
        // exactly one show ad.
        Play("click Canvas close", "wait 2", "touch Player1(Clone) Scene1(Clone)/Spikes", "wait 0.9");
        Assert.True(Shown("Player1(Clone)") && !Shown("Canvas/gameOverMenu"));
        Play("wait 0.2");
        Assert.False(Shown("Player1(Clone)"));
        Assert.True(Shown("Canvas/gameOverMenu"));
        Play("wait 1");
        Assert.Equal(1, Count("Android: showAdInGame(show)"));
        // The absence of any "Exception" text shows nothing threw along the death path.
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void PauseResumeRestartAndMainMenu()
    {
        InWorld();
        // Pause stops time and shows an ad, and Resume restores timeScale to 1.
        Play("click Canvas Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Canvas/pauseMenu"));
        Assert.Contains("Android: showAdInGame(show)", output.ToString());
        Play("click Canvas Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Canvas/pauseMenu"));
        // Restart after a spike hit is expected to bring life back to 3. MainMenu then loads build
        // index 0.
        Play("touch Player1(Clone) Scene1(Clone)/Spikes", "click Canvas Restart", "wait 0.1");
        Assert.Equal(3, P.life);
        Play("click Canvas MainMenu");
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ChunksFollowOneAnother()
    {
        InWorld();
        var manager = Get<SceneManager>("Scene Manager");
        // The next chunk is picked in advance and is expected to differ from Scene1.
        var next = manager.nextScene.name;
        Assert.NotEqual("Scene1", next);
        // Two Change touches are expected to spawn that chunk only once, so exactly two Scene
        // objects exist, with the new one at x = 20.
        Play("touch Player1(Clone) Scene1(Clone)/Change", "touch Player1(Clone) Scene1(Clone)/Change");
        Assert.Equal(20, GameObject.Find(next + "(Clone)").transform.position.x);
        Assert.Equal(2, Object.FindObjectsOfType<Scene>().Length);
        // The new chunk's Destroy trigger removes Scene1 within 0.9 seconds. The instantiator is
        // expected to stay at 20 then and reach 40 by 1.1 seconds.
        Play($"touch Player1(Clone) {next}(Clone)/Destroy", "wait 0.9");
        Assert.False(Shown("Scene1(Clone)"));
        Assert.Equal(20, manager.instantiator.transform.position.x);
        Play("wait 0.2");
        Assert.Equal(40, manager.instantiator.transform.position.x);
    }

    [Fact]
    public void TooFewFruitsBuyNothing()
    {
        // With 1 fruit, Buy1 fails silently while Buy3 opens nocoinpanel.
        Play("click Canvas Buy1");
        Assert.True(Shown("Canvas/buy1") && !Shown("Canvas/nocoinpanel"));
        Play("click Canvas Buy3");
        Assert.True(Shown("Canvas/buy3") && Shown("Canvas/nocoinpanel"));
        // After the video brings the total to 201, LockedWorld still fails against its 500 price,
        // and the count stays at 201.
        Play("click Canvas viewgetcoin", "click Canvas LockedWorld");
        Assert.True(Shown("Canvas/lockedWorld") && Shown("Canvas/nocoinpanel"));
        Assert.Equal(201, Fruits);
        // 99 is one short of the 100 that buyleft costs, so life stays at 3 and nocoinpanel opens.
        PlayerPrefs.SetInt("Fruits", 99);
        Play("click Canvas World1", "click Canvas buyleft");
        Assert.Equal(3, P.life);
        Assert.True(Shown("Canvas/nocoinpanel"));
        Assert.Equal(99, Fruits);
    }

    [Fact]
    public void LivesAreCappedAtNine()
    {
        InWorld();
        // From 8 lives the video adds only up to the cap of 9. buyleft at 9 is still expected to
        // take the 100 fruits without raising life.
        P.life = 8;
        Play("click Canvas viewleft");
        Assert.Equal(9, P.life);
        PlayerPrefs.SetInt("Fruits", 100);
        Play("click Canvas buyleft");
        Assert.Equal(9, P.life);
        Assert.Equal(0, Fruits);
    }

    [Fact]
    public void NoChunkIsDrawnTwiceInARow()
    {
        InWorld();
        var manager = Get<SceneManager>("Scene Manager");
        // Forty direct Change calls are made, and each draw is read from the Random key. Every
        // draw must lie in 2 to 9 and differ from the one before it.
        var draws = Enumerable.Range(0, 40).Select(_ =>
        {
            manager.Change();
            return PlayerPrefs.GetInt("Random");
        }).ToList();
        Assert.All(draws, d => Assert.InRange(d, 2, 9));
        Assert.All(draws.Zip(draws.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
    }
}
