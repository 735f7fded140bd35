/*
 * Drives whole play sessions through the Play helper and checks the game's dangers and its death
 * flow: spawned hazards and their alerts, stones and forks against helmets and skills, the dead
 * wave, and the relife and game-over menus. Each test starts a fresh game with Play.Start,
 * sometimes with a chosen character, coins or best score. It launches the cube, advances frames or
 * seconds, and asserts on scene objects found by name and on the saved data. Play.Tap presses a
 * button by object and method. GameScene.Tap instead returns a reason string when the tap cannot
 * reach its method, and several asserts compare that string word for word.
 */
using UnityEngine;
using Xunit;

public class DangerTests
{
    /// <summary>
    /// Polls one frame at a time for up to 600 frames. It stops once a water pole has appeared
    /// after some dead light, and a stone has appeared.
    /// </summary>
    [Fact]
    public void DeadLightsRaiseWaterPolesAndStonesComeAfterTheirBlinkingAlert()
    {
        Play.Start();
        Play.Launch();
        bool light = false, pole = false, alert = false, stone = false;
        for (int i = 0; i < 600 && !(pole && stone); i++)
        {
            Play.Frames(1);
            light |= GameObject.Find("DeadLight(Clone)") != null;
            pole |= light && GameObject.Find("WaterPole(Clone)") != null;
            alert |= GameObject.Find("StoneAlert(Clone)") != null;
            // On the first frame a stone exists, its alert must already have been seen and must be
            // gone, so the alert always comes and goes before its stone.
            if (!stone && GameObject.Find("Stone(Clone)") != null)
            {
                stone = true;
                Assert.True(alert && GameObject.Find("StoneAlert(Clone)") == null);
            }
        }
        Assert.True(pole && stone);
        // One more second, and both the dead light and its water pole are expected to be gone from
        // the scene.
        Play.Seconds(1);
        Assert.True(GameObject.Find("DeadLight(Clone)") == null && GameObject.Find("WaterPole(Clone)") == null);
    }

    [Fact]
    public void StonesAndForksMissWithTheirSkillBlockWithAHelmetAndEndTheRunWithout()
    {
        string[] seen = new string[6];
        for (int i = 0; i < 6; i++)
        {
            // Runs 0 to 2 drop a stone on the cube and runs 3 to 5 meet a fork; runs 1 and 4 start
            // with one helmet. Runs 0 and 3 use characters 9 and 1, whose skills the expected
            // words show handling stones and forks; the other runs use character 0.
            bool fork = i >= 3, helmet = i % 3 == 1;
            Play.Start(selectedChar: i % 3 != 0 ? 0 : fork ? 1 : 9);
            Play.Launch();
            Play.Cube.helmetProtectionNum = helmet ? 1 : 0;
            Vector3 at = Play.Cube.transform.position;
            if (fork)
            {
                // Moves the cube onto the fork that Play.Above returns, so the hit happens within
                // the next two frames without climbing.
                Vector3 f = Play.Above<CFork>().transform.position;
                Play.Put(f.x, f.y);
                Play.Frames(2);
            }
            else
            {
                Object.Instantiate(Play.Game.stonePrefabs[0], at, Quaternion.identity);
                Play.Frames(2);
            }
            GameObject word = GameObject.Find("BlockWord(Clone)/Canvas/Text");
            // Records the word over the cube, or "-" when there is none, then the state and the
            // helmet count. For example, run 2 (character 0, no helmet, hit by a stone) gives "-
            // over -1".
            seen[i] = (word == null ? "-" : word.GetComponent<UnityEngine.UI.Text>().text) + " " + Play.Game.state + " " + Play.Cube.helmetProtectionNum;
        }
        Assert.Equal(new[] { "BLOCK! game 0", "BLOCK! game 0", "- over -1", "MISS! game 0", "BLOCK! game 0", "- over -1" }, seen);
        // The last run ends in an unprotected death, after which the cube is expected on layer 12
        // with its smoke particle active.
        Assert.Equal(12, Play.Cube.gameObject.layer);
        Assert.True(Play.Cube.smokeParticle.gameObject.activeSelf);
    }

    /// <summary>
    /// No taps are made, so the cube stops climbing. Within 1800 frames the state must turn to
    /// over, the cube must be scaled to zero and the wave's follow script must be disabled.
    /// </summary>
    [Fact]
    public void TheDeadWaveCatchesACubeThatStopsClimbing()
    {
        Play.Start();
        Play.Launch();
        for (int i = 0; i < 1800 && Play.Game.state == "game"; i++) Play.Frames(1);
        Assert.Equal("over", Play.Game.state);
        Assert.Equal(Vector3.zero, Play.Cube.transform.localScale);
        Assert.False(Play.Game.deadFollow.enabled);
    }

    [Fact]
    public void DeathWithCoinsOffersRelifeWhoseButtonPaysAndRevives()
    {
        Play.Start(coins: 150);
        Play.Launch();
        // These two methods must not be reachable by any touch, so the exact reason strings are
        // expected.
        Assert.Equal("no touch on MainCamera calls GameOver", GameScene.Tap("MainCamera", "GameOver"));
        Assert.Equal("no touch on UI calls ShowRelifeMenu", GameScene.Tap("UI", "ShowRelifeMenu"));
        CCube dead = Play.Cube;
        Play.Die();
        // After 0.7 s the relife menu is shown. With 150 coins the price is 100, and paying leaves
        // 50.
        Play.Seconds(0.7f);
        Assert.Equal("100", Play.Text("UI/RelifeMenu/Price"));
        Play.Tap("UI", "RelifeButtonTapped");
        Assert.Equal(50, Play.Data.coins);
        Assert.True(GameObject.Find("UI/RelifeMenu") == null);
        Play.Seconds(1);
        Assert.Equal("game", Play.Game.state);
        // The old cube compares equal to null once destroyed. The new cube is rising, and the
        // camera follows it.
        Assert.True(dead == null);
        Assert.True(Play.Cube.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Equal(Play.Cube.transform, Camera.main.GetComponent<CCamFollow>().target);
    }

    [Fact]
    public void GiveUpShowsTheGameOverMenuAndReplayReloadsKeepingTheSavedData()
    {
        Play.Start(coins: 150, bestScore: 5);
        Play.Launch();
        Play.Die();
        int score = Play.Game.gameScore;
        Play.Seconds(0.7f);
        // The game service counts as connected only around the give-up tap, so that tap submits
        // the best score; it is disconnected again straight after.
        UM_GameServiceManager.instance.ConnectionSate = UM_ConnectionState.CONNECTED;
        Play.Tap("UI", "GiveUpButtonTapped");
        UM_GameServiceManager.instance.ConnectionSate = UM_ConnectionState.DISCONNECTED;
        Assert.Equal(score + "M", Play.Find<tk2dTextMesh>("GameOverMenu/Score").text);
        Assert.Equal("BEST  " + score, Play.Text("GameOverMenu/Best"));
        Assert.Equal("150", Play.Text("GameOverMenu/Coins"));
        Assert.Equal(score, Play.Data.bestScore);
        Assert.Equal(score, UM_GameServiceManager.instance.submittedScores["best"]);
        CLogicController logic = PersistentSingleton<CLogicController>.Instance;
        CGameController old = Play.Game;
        // Music is switched off before replay to check that the setting survives the reload,
        // together with the same logic controller instance and the saved coins and best score.
        Play.Tap("UI", "MusicButtonTapped");
        Play.Tap("UI", "ReplayButtonTapped");
        // After 1.1 s the reload has produced a new game controller in the begin state.
        Play.Seconds(1.1f);
        Assert.NotSame(old, Play.Game);
        Assert.Equal("begin", Play.Game.state);
        Assert.Same(logic, PersistentSingleton<CLogicController>.Instance);
        Assert.Equal("150", Play.Text("UI/CoinCount"));
        Assert.False(logic.settingsData.musicOn);
        Assert.Equal(score, Play.Data.bestScore);
    }

    [Fact]
    public void TheDeadMenuAndTheRelifePriceFollowCoinsDeathsAndSkills()
    {
        // Each case is {selected character, coins, earlier deaths}. Character 0 with 99 coins gets
        // game over. With 100 coins and 2 deaths it pays 100 and is left with 0, but with 3 deaths
        // it gets game over. Character 17 pays 70. Character 10 revives free with no earlier
        // death, but not after one.
        int[][] cases = { new[] { 0, 99, 0 }, new[] { 0, 100, 2 }, new[] { 0, 100, 3 }, new[] { 17, 70, 0 }, new[] { 10, 0, 0 }, new[] { 10, 0, 1 } };
        string[] seen = new string[cases.Length];
        for (int i = 0; i < cases.Length; i++)
        {
            Play.Start(selectedChar: cases[i][0], coins: cases[i][1]);
            Play.Frames(1);
            Play.Game.deadTimes = cases[i][2];
            Play.Game.GameOver();
            Play.Seconds(0.7f);
            // When the game-over menu shows instead of the relife menu, a relife tap must fail, so
            // GameScene.Tap returns a reason.
            if (GameObject.Find("UI/GameOverMenu") != null)
            {
                seen[i] = "over";
                Assert.NotNull(GameScene.Tap("UI", "RelifeButtonTapped"));
                continue;
            }
            seen[i] = Play.Text("UI/RelifeMenu/Price");
            Play.Tap("UI", "RelifeButtonTapped");
            seen[i] += " " + Play.Data.coins;
        }
        Assert.Equal(new[] { "over", "100 0", "over", "70 0", "FREE 0", "over" }, seen);
    }
}
