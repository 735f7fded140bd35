/*
 * Follows whole runs through the host's frame loop: the start scene, the waiting start line, the
 * boosted launch, steering, jumping, climbing with style changes and removal of old sections,
 * riding a moving platform, and the training steps. Each test starts fresh through Play and mostly
 * checks state after a set number of frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    [Fact]
    public void StartStacksSectionsAndBackgroundsAndDressesTheCube()
    {
        Play.Start(selectedChar: 3);
        Play.Frames(5);
        // The expected size is 2.8325 scaled by 1920/1080, about 5.04.
        Assert.Equal(2.8325f / 1080 * 1920, Camera.main.orthographicSize, 1);
        Transform levels = GameObject.Find("SceneObjects/Levels").transform;
        Assert.Equal(4, levels.childCount);
        // Each section's collider top must meet the next one's bottom.
        for (int i = 1; i < 4; i++)
            Assert.Equal(levels.GetChild(i - 1).GetComponent<BoxCollider2D>().bounds.max.y, levels.GetChild(i).GetComponent<BoxCollider2D>().bounds.min.y, 3);
        Transform backgrounds = GameObject.Find("SceneObjects/Background").transform;
        Assert.Equal(4, backgrounds.childCount);
        // The fourth background stands at 3 × 11.45 = 34.35.
        Assert.Equal(11.45f * 3, backgrounds.GetChild(3).position.y, 3);
        Skeleton skeleton = Play.Cube.myBody.GetComponent<SkeletonAnimation>().skeleton;
        // Character 3 wears skin character04 with its eye slot hidden.
        Assert.Equal("character04", skeleton.SkinName);
        Assert.Equal(0f, skeleton.FindSlot("character_eye").a);
        Assert.Equal(new Vector3(0.016f, -0.031f, 0), Play.Cube.myBody.localPosition);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void StartLineHintShowsAfterTenSecondsWhileTheCubeWaits()
    {
        Play.Start();
        Transform hint = Play.Game.startLine.GetComponent<CStartLine>().hintWords;
        Play.Frames(6);
        // Six frames in, the start line has not yet settled at 4.5.
        Assert.NotEqual(4.5f, Play.Game.startLine.position.y);
        Play.Seconds(9);
        Assert.Equal(4.5f, Play.Game.startLine.position.y);
        Assert.False(hint.gameObject.activeSelf);
        // The hint shows only after about eleven seconds, fully opaque, while the cube still waits
        // at (0,1).
        Play.Seconds(2);
        Assert.True(hint.gameObject.activeSelf);
        Assert.Equal(1f, hint.GetComponent<CanvasGroup>().alpha);
        Assert.Equal("begin", Play.Game.state);
        Assert.True(Play.Cube.OnFloor());
        Assert.Equal(new Vector3(0, 1, 0), Play.Cube.transform.position);
    }

    [Fact]
    public void LaunchBoostsTheCubeAndTheFirstFloorStartsTheGame()
    {
        Play.Start();
        Play.Frames(10);
        Play.Jump();
        // The jump moves state from begin to start_boost, lifting the start line and giving the
        // cube 36 upward.
        for (int i = 0; i < 120 && Play.Game.state == "begin"; i++) Play.Frames(1);
        Assert.Equal("start_boost", Play.Game.state);
        Assert.True(Play.Game.startLine.position.y > 3.5f);
        Assert.Equal(36f, Play.Cube.GetComponent<Rigidbody2D>().velocity.y);
        Play.Frames(10);
        // The up marker exists during the boost and is gone once the cube rests in the game.
        Assert.True(GameObject.Find("UI/up") != null);
        Play.Launch();
        Assert.True(Play.Game.deadFollow.isFollowing);
        Assert.True(GameObject.Find("UI/up") == null);
    }

    [Fact]
    public void HeadStartLaunchesHigher()
    {
        Play.Start(selectedChar: 19);
        Play.Jump();
        for (int i = 0; i < 120 && Play.Game.state == "begin"; i++) Play.Frames(1);
        // Character 19 launches at 50.4, 1.4 times the normal 36.
        Assert.Equal(50.4f, Play.Cube.GetComponent<Rigidbody2D>().velocity.y, 3);
    }

    [Fact]
    public void TiltAndButtonsSteerWithADeadZone()
    {
        Play.Start();
        Play.Launch();
        Rigidbody2D rb = Play.Cube.GetComponent<Rigidbody2D>();
        // A tilt of 0.2 gives 2.5 sideways, 0.015 falls in the dead zone and gives 0, and the left
        // button gives -5.
        Input.acceleration = new Vector3(0.2f, 0, 0);
        Play.Frames(3);
        Assert.Equal(2.5f, rb.velocity.x, 3);
        Input.acceleration = new Vector3(0.015f, 0, 0);
        Play.Frames(3);
        Assert.Equal(0f, rb.velocity.x);
        Input.acceleration = Vector3.zero;
        Play.Tap("MainCamera", "LeftSpeedButtonDown");
        Play.Frames(2);
        Assert.Equal(-5f, rb.velocity.x);
    }

    [Fact]
    public void JumpAndDoubleJumpPlayTheCharactersSoundsAndLandingResetsThem()
    {
        Play.Start(selectedChar: 2);
        Play.Launch();
        // Recording starts after launch, so only jump sounds are caught.
        List<string> loaded = Play.RecordLoads();
        Play.Tap("MainCamera", "JumpCube");
        Assert.Equal(12f, Play.Cube.GetComponent<Rigidbody2D>().velocity.y);
        Play.Frames(10);
        Play.Tap("MainCamera", "JumpCube");
        Play.Frames(10);
        // The third tap adds no sound and the jump count stays at 2.
        Play.Tap("MainCamera", "JumpCube");
        Assert.Equal(new[] { "CH2_firstjump", "CH2_twojump" }, loaded);
        Assert.Equal(2, Play.Cube.currentJumpTime);
        // Landing again allows jumping and resets the count to 0.
        Play.Launch();
        Assert.True(Play.Cube.CanJump());
        Assert.Equal(0, Play.Cube.currentJumpTime);
    }

    [Fact]
    public void ClimbingRaisesTheScoreAndStylesAndFallingEndsTheRun()
    {
        Play.Start();
        Play.Launch();
        int score = Play.Game.gameScore;
        // Five steps of 9 lift the cube about 45, so the score, floor of height minus 1, gains
        // over 40 and queues blue with timer 4.
        Play.Climb(5);
        Assert.Equal(Mathf.FloorToInt(Play.Cube.transform.position.y - 1), Play.Game.gameScore);
        Assert.True(Play.Game.gameScore > score + 40);
        Assert.Equal("blue", Play.Game.toReplaceState);
        Assert.Equal(4f, Play.Game.GetComponent<ROCallTimer>().targetTimeMax);
        Play.Frames(60);
        Transform backgrounds = GameObject.Find("SceneObjects/Background").transform;
        Transform newest = backgrounds.GetChild(backgrounds.childCount - 1);
        Assert.Equal("blue0", newest.Find("Wall").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("blue", newest.GetComponent<CBackgrounder>().bgType);
        // Sixty frames later the newest background is blue, and the lowest remaining section lies
        // above the old score.
        Assert.True(GameObject.Find("SceneObjects/Levels").transform.GetChild(0).position.y > score);
        Play.Die();
        Play.Frames(2);
        Assert.Equal("over", Play.Game.state);
        Assert.Equal(0, Engine.errors);
    }

    [Fact]
    public void TheCubeRidesAMovingPlatform()
    {
        Play.Start();
        Play.Launch();
        Transform mover = Play.Above<PathFollow>().transform;
        Play.Put(mover.position.x, mover.position.y + 0.5f);
        Play.Frames(2);
        float low = mover.position.y, high = low;
        bool riding = false;
        for (int i = 0; i < 180; i++)
        {
            Play.Frames(1);
            // For 180 frames the cube stays 0.44 to 0.55 above the platform while the platform
            // travels over 0.5.
            Assert.InRange(Play.Cube.transform.position.y - mover.position.y, 0.44f, 0.55f);
            low = Mathf.Min(low, mover.position.y);
            high = Mathf.Max(high, mover.position.y);
            riding |= (bool)Play.Field(Play.Cube, "onMovePlat");
        }
        Assert.True(high - low > 0.5f && riding);
    }

    [Fact]
    public void TrainingWaitsForAJumpAtEachStepThenStartsTheGame()
    {
        Play.Start();
        // Training hides the start line and game buttons and waits for jumps.
        Play.Tap("MainCamera", "StartTraining");
        Text text = Play.Game.trainingTransform.trainText;
        Assert.Equal("train_wait_action", Play.Game.state);
        Assert.False(Play.Game.startLine.gameObject.activeSelf);
        Assert.True(GameObject.Find("UI/GameButtons") == null);
        List<string> lines = new List<string> { text.text };
        for (int i = 0; i < 2; i++)
        {
            Play.Tap("MainCamera", "JumpCube");
            lines.Add(text.text);
        }
        Assert.Equal(new[] { "TRAIN_TILT", "TRAIN_JUMP", "TRAIN_DOUBLE_JUMP" }, lines);
        // A third jump ends training and starts the game.
        Play.Tap("MainCamera", "JumpCube");
        Assert.Equal("game", Play.Game.state);
        Assert.False(Play.Game.trainingTransform.gameObject.activeSelf);
    }
}
