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
        Assert.Equal(2.8325f / 1080 * 1920, Camera.main.orthographicSize, 1);
        Transform levels = GameObject.Find("SceneObjects/Levels").transform;
        Assert.Equal(4, levels.childCount);
        for (int i = 1; i < 4; i++)
            Assert.Equal(levels.GetChild(i - 1).GetComponent<BoxCollider2D>().bounds.max.y, levels.GetChild(i).GetComponent<BoxCollider2D>().bounds.min.y, 3);
        Transform backgrounds = GameObject.Find("SceneObjects/Background").transform;
        Assert.Equal(4, backgrounds.childCount);
        Assert.Equal(11.45f * 3, backgrounds.GetChild(3).position.y, 3);
        Skeleton skeleton = Play.Cube.myBody.GetComponent<SkeletonAnimation>().skeleton;
        Assert.Equal("character04", skeleton.SkinName);
        Assert.Equal(0f, skeleton.FindSlot("character_eye").a);
        Assert.Equal(new Vector3(0.016f, -0.031f, 0), Play.Cube.myBody.localPosition);
        Assert.Equal(0, Engine.errors);
    }
}
