/*
 * Checks the pickups and item spawning: the helmet, the rocket and its fly sections, the blackhole
 * and its hacker level, coin gains by skill and state, and which item kind appears at which score
 * for each skill. Items are placed by instantiating the game controller's prefabs, by default at
 * the cube's position, then advancing frames so the pickup takes effect. Spawning is probed by
 * calling CheckAndCreateItem directly and reading the controller's private lastItem field through
 * reflection. That field is cleared after each read, so the next call shows only its own item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// Instantiates a copy of the prefab; the overload without a position puts it on the cube, so
    /// the cube meets it within the next frames.
    /// </summary>
    static Transform Drop(Transform prefab, Vector3 at) { return (Transform)Object.Instantiate(prefab, at, Quaternion.identity); }
    static Transform Drop(Transform prefab) { return Drop(prefab, Play.Cube.transform.position); }

    [Fact]
    public void HelmetPickedUpShowsAndBlocksOneStone()
    {
        Play.Start();
        Play.Launch();
        Drop(Play.Game.helmetPrefab);
        Play.Frames(2);
        Assert.True(Play.Cube.helmet.gameObject.activeSelf);
        // With the helmet on, a stone dropped on the cube is blocked: BLOCK! is shown, the helmet
        // is used up, the stone is removed and play goes on.
        Transform stone = Drop(Play.Game.stonePrefabs[0]);
        Play.Frames(2);
        Assert.Equal("BLOCK!", Play.Text("BlockWord(Clone)/Canvas/Text"));
        Assert.Equal(0, Play.Cube.helmetProtectionNum);
        Assert.True(stone == null);
        Assert.Equal("game", Play.Game.state);
    }

    [Fact]
    public void RocketFliesThroughFlySectionsUntilPastTheLastPlatform()
    {
        Play.Start();
        Play.Launch();
        // The paths recorded from here on are later counted for "lv/flying" to see how many fly
        // sections were loaded.
        List<string> loaded = Play.RecordLoads();
        Drop(Play.Game.rocketPrefab);
        Play.Frames(2);
        Assert.Equal("fly", Play.Game.state);
        int jumps = Play.Cube.currentJumpTime;
        // In the fly state a tap on the camera uses no jump, and the cube's upward speed is
        // expected to be exactly 15.
        Play.Tap("MainCamera", "JumpCube");
        Assert.Equal(jumps, Play.Cube.currentJumpTime);
        Assert.Equal(15f, Play.Cube.GetComponent<Rigidbody2D>().velocity.y);
        for (int i = 0; i < 1200 && Play.Game.state == "fly"; i++) Play.Frames(1);
        Assert.Equal("game", Play.Game.state);
        // Six fly sections are expected, and the cube should end above 36 + 6 × 6 = 72.
        Assert.Equal(6, loaded.Count(p => p == "lv/flying"));
        Assert.True(Play.Cube.transform.position.y > 36 + 6 * 6);
    }

    [Fact]
    public void BlackholeLeadsToTheShuffledHackerLevelWhoseCoinsCountAndExitHoleLeadsBack()
    {
        Play.Start(selectedChar: 3);
        Play.Launch();
        // Climbs first, so that entered holds a height above the start to come back to.
        Play.Climb(6);
        Vector3 entered = Play.Cube.transform.position;
        Drop(Play.Game.blackholePrefab);
        Play.Frames(1);
        Assert.Equal("hacker", Play.Game.state);
        CHackerModeControl mode = Play.Game.hackerMode;
        // The hacker level's wave starts more than 50 units below the start line, and the cube
        // starts at the level's start point.
        Assert.True(mode.deadWave.position.y < Play.Game.startLine.position.y - 50);
        Assert.Equal(mode.startPoint.position.y, Play.Cube.transform.position.y, 0);
        CCoinItem[] coins = mode.GetComponentsInChildren<CCoinItem>();
        Assert.Equal(mode.level.childCount, coins.Length);
        // More than one distinct platform x position shows that the level's platforms were
        // shuffled.
        Assert.True(mode.level.GetComponentsInChildren<CPlatform>().Select(p => p.transform.position.x).Distinct().Count() > 1);
        Play.Put(coins[0].transform.position.x, coins[0].transform.position.y);
        Play.Frames(1);
        // One hacker coin raises the coins to 5, although character 3 gains 1 per coin in normal
        // play (see EatCoinCountsByTheSkillAndTheState).
        Assert.Equal(5, Play.Data.coins);
        Transform hole = mode.GetComponentInChildren<CHackerExitHole>().transform;
        Play.Put(hole.position.x, hole.position.y);
        Play.Seconds(0.8f);
        Assert.Equal("game", Play.Game.state);
        // Exiting puts the cube back at the height where it entered, to one decimal place, and
        // removes the hacker mode.
        Assert.Equal(entered.y, Play.Cube.transform.position.y, 1);
        Assert.True(Play.Game.hackerMode == null);
        // Half a second later the cube is no longer kinematic. No error was logged during the
        // whole trip.
        Play.Seconds(0.5f);
        Assert.False(Play.Cube.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void TheHackerWaveComesDownAndItsDeathRelivesInTheHackerLevel()
    {
        Transform wave = null;
        // Runs character 21 and then character 0. In one second the wave drops 0.7 units for
        // character 21 and 1 unit for character 0. The second run, with 200 coins, then goes on to
        // die on the wave.
        foreach (int selectedChar in new[] { 21, 0 })
        {
            Play.Start(selectedChar: selectedChar, coins: 200);
            Play.Launch();
            Drop(Play.Game.blackholePrefab);
            Play.Frames(1);
            wave = Play.Game.hackerMode.deadWave;
            float top = wave.position.y;
            Play.Seconds(1);
            Assert.Equal(top - (selectedChar == 21 ? 0.7f : 1), wave.position.y, 1);
        }
        CCube dead = Play.Cube;
        Play.Put(wave.position.x, wave.position.y);
        Play.Frames(1);
        Assert.Equal("over", Play.Game.state);
        Assert.True(Play.Game.isDeadInHacker);
        // Relife after a death in the hacker level costs 100 and returns to the hacker state with
        // a new cube.
        Play.Seconds(0.7f);
        int coins = Play.Data.coins;
        Play.Tap("UI", "RelifeButtonTapped");
        Assert.Equal(coins - 100, Play.Data.coins);
        Play.Seconds(1);
        Assert.Equal("hacker", Play.Game.state);
        Assert.NotSame(dead, Play.Cube);
    }

    [Fact]
    public void EatCoinCountsByTheSkillAndTheState()
    {
        int[] gains = new int[4];
        int[] chars = { 0, 15, 12, 3 };
        // Each character starts fresh and eats one coin: characters 0, 15, 12 and 3 gain 1, 2, 3
        // and 1.
        for (int i = 0; i < chars.Length; i++)
        {
            Play.Start(selectedChar: chars[i]);
            Play.Game.EatCoin(Vector3.zero);
            gains[i] = Play.Data.coins;
        }
        Assert.Equal(new[] { 1, 2, 3, 1 }, gains);
        Assert.Equal("1", Play.Text("UI/CoinCount"));
        // For character 13, 100 coins must give the 100 plus an extra that is a multiple of 4
        // between 60 and 180.
        Play.Start(selectedChar: 13);
        for (int i = 0; i < 100; i++) Play.Game.EatCoin(Vector3.zero);
        Assert.InRange(Play.Data.coins - 100, 4 * 15, 4 * 45);
        Assert.Equal(0, (Play.Data.coins - 100) % 4);
    }

    [Fact]
    public void ItemsComeAtTheListedScoresThenEveryThirtyWithOddsBySkill()
    {
        Play.Start(selectedChar: 14);
        Play.Frames(5);
        List<int> created = new List<int>();
        // Scores are set one by one. Items are expected at 10, 40, 60 and 80, then every 30 from
        // 130 (130, 160, 190), but not at 9, 11, 129, 145 or 175.
        foreach (int score in new[] { 9, 10, 11, 40, 60, 80, 129, 130, 145, 160, 175, 190 })
        {
            Play.Game.gameScore = score;
            if (NewItem() != null) created.Add(score);
        }
        Assert.Equal(new[] { 10, 40, 60, 80, 130, 160, 190 }, created);
        // Each count is out of 80 tries at score 10. Characters 2, 18 and 14 always get an item,
        // mostly blackholes, rockets and helmets respectively. Character 0 gets none 6 to 30 times
        // and sees every kind at least once.
        int[] choco = Kinds(2), beer = Kinds(18), syako = Kinds(14), cube = Kinds(0);
        Assert.True(choco[3] == 0 && choco[0] > 50, "MORE_BLACKHOLES");
        Assert.True(beer[3] == 0 && beer[1] > 50, "MORE_ROCKETS");
        Assert.True(syako[3] == 0 && syako[2] > 50, "MORE_HELMET");
        Assert.InRange(cube[3], 6, 30);
        Assert.DoesNotContain(0, cube);
    }

    // The item that CheckAndCreateItem makes, if any; the next call may make another.
    static Transform NewItem()
    {
        Play.Game.CheckAndCreateItem();
        Transform item = (Transform)Play.Field(Play.Game, "lastItem");
        typeof(CGameController).GetField("lastItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Play.Game, null);
        return item;
    }

    // Items of each kind (blackhole, rocket, helmet, none) made at score 10 by a character's skill, in 80 tries.
    static int[] Kinds(int selectedChar)
    {
        Play.Start(selectedChar: selectedChar);
        Play.Frames(5);
        int[] kinds = new int[4];
        Play.Game.gameScore = 10;
        for (int i = 0; i < 80; i++)
        {
            Transform item = NewItem();
            // An item made by CheckAndCreateItem is never parented under a PathFollow.
            Assert.True(item == null || item.parent.GetComponent<PathFollow>() == null);
            // A CBlackholeItem counts as a blackhole, a CFlyHole as a rocket, any other item as a
            // helmet, and null as none.
            kinds[item == null ? 3 : item.GetComponent<CBlackholeItem>() ? 0 : item.GetComponent<CFlyHole>() ? 1 : 2]++;
        }
        return kinds;
    }
}
