// Test helpers: each test starts the game as the host does, on the engine stand-in, from fresh saved data.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static CGameController Start(int selectedChar = 0, int coins = 0, int bestScore = 0, int seed = 7)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Data.selectedChar = selectedChar;
        Data.coins = coins;
        Data.bestScore = bestScore;
        Random.InitState(seed);
        Input.acceleration = Vector3.zero;
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        GameScene.Start();
        return CGameController.Instance();
    }

    public static PlayerData Data { get { return PersistentSingleton<CLogicController>.Instance.playerData; } }
    public static CGameController Game { get { return CGameController.Instance(); } }
    public static CCube Cube { get { return Game.cube; } }

    public static void Frames(int n) { GameScene.Run(n); }
    public static void Seconds(float s) { GameScene.Run((int)(s * 60)); }
    /// <summary>A player's tap through the host, which must deliver it.</summary>
    public static void Tap(string path, string method, object value = null) { Assert.Null(GameScene.Tap(path, method, value)); }
    public static T Find<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }
    public static string Text(string path) { return Find<UnityEngine.UI.Text>(path).text; }

    public static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    public static object Call(object o, string name, params object[] args)
    {
        return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
    }

    /// <summary>The paths that Resources.Load is asked for from now on.</summary>
    public static List<string> RecordLoads()
    {
        List<string> loaded = new List<string>();
        System.Func<string, System.Type, Object> loader = Engine.assetLoader;
        Engine.assetLoader = (path, type) => { loaded.Add(path); return loader(path, type); };
        return loaded;
    }

    /// <summary>Jumps from the ground into the start line, then runs until the cube has come to rest on a platform in the game.</summary>
    public static void Launch()
    {
        if (Game.state == "begin") Jump();
        for (int i = 0; i < 600 && !(Game.state == "game" && Cube.GetComponent<Rigidbody2D>().velocity.y == 0 && Cube.OnFloor()); i++) Frames(1);
        Assert.Equal("game", Game.state);
    }

    /// <summary>The player's jump, a tap on the screen.</summary>
    public static void Jump() { Tap("MainCamera", "JumpCube"); }

    /// <summary>The placed part of type T in the level sections that lies nearest above the cube.</summary>
    public static T Above<T>() where T : Component
    {
        return GameObject.Find("SceneObjects/Levels").GetComponentsInChildren<T>().Where(c => c.transform.position.y > Cube.transform.position.y).OrderBy(c => c.transform.position.y).First();
    }

    /// <summary>A fast climb: steps times, the cube is set 9 higher and a frame runs.</summary>
    public static void Climb(int steps)
    {
        for (int i = 0; i < steps; i++)
        {
            Put(0, Cube.transform.position.y + 9);
            Frames(1);
        }
    }

    /// <summary>Sets the cube 40 lower, below what the game has removed, so that the run ends.</summary>
    public static void Die() { Put(0, Cube.transform.position.y - 40); }

    /// <summary>Sets the cube down, still, at a point.</summary>
    public static void Put(float x, float y)
    {
        Cube.transform.position = new Vector3(x, y, 0);
        Cube.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}
