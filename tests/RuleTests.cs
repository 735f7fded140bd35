/*
 * Checks single game rules, each from a fresh start through Play: how small parts react, how
 * layout follows screen shape, which styles and section lists the score and character unlock, and
 * where anchor placement puts a collider. Some tests read private members through Play.Call and
 * Play.Field, or record loaded asset paths to see what was chosen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void SmallBehavioursDoTheirParts()
    {
        Play.Start();
        Play.Launch();
        // The stone nearest above the cube has no gravity at first; with the cube half a unit
        // above it, within ten frames its gravity is 2 and it has turned to 270 degrees.
        CSmallStonr stone = Play.Above<CSmallStonr>();
        Play.Frames(1);
        Assert.Equal(0f, stone.GetComponent<Rigidbody2D>().gravityScale);
        Play.Put(0, stone.transform.position.y + 0.5f);
        Play.Frames(10);
        Assert.Equal(2f, stone.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(270f, stone.transform.eulerAngles.z, 0);

        GameObject group = new GameObject("Group", typeof(CSpriteGroup));
        GameObject sprite = new GameObject("Sprite", typeof(SpriteRenderer));
        sprite.transform.SetParent(group.transform);
        // The group's alpha reaches an existing child sprite at once, before any frame runs.
        group.GetComponent<CSpriteGroup>().alpha = 0.25f;
        Assert.Equal(0.25f, sprite.GetComponent<SpriteRenderer>().color.a);

        // With one helmet charge a hit breaks the helmet, and each broken piece spins at five
        // times the helmet's speed.
        Play.Cube.helmetProtectionNum = 1;
        Play.Cube.HitOnce();
        Play.Cube.ChangeColor(1, 0, 0, 1, true);
        Play.Frames(1);
        Transform piece = GameObject.Find("BrokenHelmet(Clone)/Piece").transform;
        Rigidbody2D helmet = piece.parent.GetComponent<Rigidbody2D>();
        Assert.Equal(helmet.velocity.magnitude * 5, piece.localRotation.eulerAngles.z, 2);
        Play.Seconds(0.5f);
        Transform label = GameObject.Find("Shop/MainPanel/BuyButton/Text").transform;
        // The buy button icon sits left of its label by 50 label-scaled units plus 15.
        Assert.Equal(label.position.x - 50 * label.lossyScale.x - 15, label.Find("Icon").position.x, 3);
        // Half a second after the red tint from ChangeColor, the skeleton's green channel is back
        // at 1.
        Assert.Equal(1f, Play.Cube.myBody.GetComponent<SkeletonAnimation>().skeleton.g, 3);
        helmet.isKinematic = true;
        helmet.velocity = Vector2.zero;
        Play.Frames(1);
        // Once the helmet stops, the piece's angle returns to 0.
        Assert.Equal(0f, piece.eulerAngles.z);

        Play.Cube.WaterColor(false);
        Assert.Equal(0.8f, Play.Cube.myBody.GetComponent<SkeletonAnimation>().skeleton.a);
        Play.Cube.Burn();
        Assert.True(Play.Cube.smokeParticle.gameObject.activeSelf);

        CTrainIntroScript training = Play.Game.trainingTransform;
        training.jumpPar.Play();
        training.gameObject.SetActive(true);
        Play.Frames(1);
        Assert.False(training.jumpPar.isPlaying);
    }

    [Fact]
    public void GameOverMenuFitsWiderScreens()
    {
        // Menu scale and y offset are stored in pairs for each screen; the 1536 by 2048 screen,
        // wider for its height, gets 0.747 and 149.333, while 1080 by 2160 keeps 1 and 200.
        float[] seen = new float[4];
        int[][] screens = { new[] { 1536, 2048 }, new[] { 1080, 2160 } };
        for (int i = 0; i < 2; i++)
        {
            Screen.width = screens[i][0];
            Screen.height = screens[i][1];
            Play.Start();
            GameObject.Find("UI").transform.Find("GameOverMenu").gameObject.SetActive(true);
            Play.Frames(1);
            RectTransform b = (RectTransform)GameObject.Find("GameOverMenu/Base").transform;
            seen[2 * i] = b.localScale.x;
            seen[2 * i + 1] = b.anchoredPosition.y;
        }
        // Play.Start does not set the screen, so it is put back to 1080 by 1920 for later tests.
        Screen.width = 1080;
        Screen.height = 1920;
        Assert.Equal(new[] { 0.747f, 149.333f, 1, 200 }, seen.Select(v => (float)System.Math.Round(v, 3)));
    }

    [Fact]
    public void StylePoolFollowsTheBestScore()
    {
        int[] bests = { 49, 50, 100, 150, 200, 250, 400 };
        List<string> pools = new List<string>();
        foreach (int best in bests)
        {
            Play.Start(bestScore: best);
            Play.Frames(1);
            SortedSet<string> pool = new SortedSet<string>();
            // Sixty draws of the private RandomState gather each pool: 49 gives blue, 50 grey, 100
            // blue and grey, 150 blue and purple, 200 grey and purple, 250 or more all three.
            for (int i = 0; i < 60; i++) pool.Add((string)Play.Call(Play.Game, "RandomState"));
            pools.Add(string.Join(",", pool));
        }
        Assert.Equal(new[] { ",blue", ",grey", ",blue,grey", ",blue,purple", ",grey,purple", ",blue,grey,purple", ",blue,grey,purple" }, pools);
    }

    [Fact]
    public void SectionPoolsFollowTheScoreAndTheSkill()
    {
        string[] order = { "lvFilesEasy", "lvFiles", "midLvFiles", "hardLvFiles" };
        // Each case is character, score and list index; character 13 reaches the mid list at 5 and
        // hard at 20, while character 5 is still on easy at 40 and reaches hard only at 170.
        int[][] cases = { new[] { 0, 5, 0 }, new[] { 0, 20, 1 }, new[] { 0, 70, 2 }, new[] { 0, 120, 3 }, new[] { 13, 5, 2 }, new[] { 13, 20, 3 },
            new[] { 5, 40, 0 }, new[] { 5, 70, 1 }, new[] { 5, 120, 2 }, new[] { 5, 170, 3 } };
        foreach (int[] c in cases)
        {
            Play.Start(selectedChar: c[0]);
            Play.Frames(1);
            Play.Game.gameScore = c[1];
            List<string> loaded = Play.RecordLoads();
            for (int i = 0; i < 60; i++) Play.Call(Play.Game, "generateLevelPlatform");
            // The first three characters of each path are cut so names match list entries.
            List<string> names = loaded.Select(path => path.Substring(3)).ToList();
            List<string> pool = (List<string>)Play.Field(Play.Game, order[c[2]]);
            Assert.All(names, n => Assert.Contains(n, pool));
            // At least one name must be absent from the next easier list.
            if (c[2] > 0) Assert.Contains(names, n => !((List<string>)Play.Field(Play.Game, order[c[2] - 1])).Contains(n));
        }
    }

    [Fact]
    public void EachScorePostTakesAtMostOneStyleStep()
    {
        Play.Start();
        Play.Frames(1);
        Play.Game.gameScore = 40;
        Play.Game.GameScoreChanged();
        List<string> steps = new List<string> { Play.Game.toReplaceState };
        // From blue at 300, each post moves one step, green with timer 4, grey 3.5, purple 3, then
        // stays.
        Play.Game.toReplaceState = "blue";
        Play.Game.gameScore = 300;
        for (int i = 0; i < 4; i++)
        {
            Play.Game.GameScoreChanged();
            steps.Add(Play.Game.toReplaceState + Play.Field(Play.Game, "deadLightTargetTime"));
        }
        Assert.Equal(new[] { "", "green4", "grey3.5", "purple3", "purple3" }, steps);
    }

    [Fact]
    public void AnchorPlacementPutsThatPointOfTheBoundsOnThePosition()
    {
        BoxCollider2D box = new GameObject("Box", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        box.size = new Vector2(2, 4);
        // For a 2 by 4 box offset 1 up, anchor (0,0) puts the lower left corner on (5,7) and
        // anchor (0.5,1) the top middle, so the centre lands at (5,5).
        box.offset = new Vector2(0, 1);
        ROHelper.Set2DWorldPositionByCollider2DWithAnchor(box, new Vector2(5, 7), new Vector2(0, 0));
        Assert.Equal(new Vector3(5, 7, 0), box.bounds.min);
        ROHelper.Set2DWorldPositionByCollider2DWithAnchor(box, new Vector2(5, 7), new Vector2(0.5f, 1));
        Assert.Equal(new Vector3(5, 7, 0), new Vector3(box.bounds.center.x, box.bounds.max.y, 0));
    }
}
