using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time, each from an empty scene at time 0.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a reset engine.
    /// </summary>
    protected SceneTest() => Engine.Reset();

    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    // Loads a scene as the game does, builds it as the example does, and plays its first frame.
    protected static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Scenes.Build(scene);
        Engine.Frame();
    }

    protected static Chubby Level()
    {
        Open("Game_Lake_01");
        // Chubby.I is set by the level that was just loaded.
        return Chubby.I;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string Text(string name) => Find<Text>(name).text;
    /// <summary>
    /// The trigger message goes to go and carries other's collider; swapping them tests the other
    /// side.
    /// </summary>
    protected static void Touch(GameObject go, Component other) => go.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    protected static Collider2D Ground<T>() where T : Component, new()
    {
        // The marker component tells what kind of ground the collider is, and Activate brings it
        // into the scene.
        var ground = Scenes.Obj(typeof(T).Name).AddComponent<T>().gameObject.AddComponent<Collider2D>();
        Scenes.Activate();
        return ground;
    }

    // Chubby running fast with down held: two frames force the run, and running onto a SlideSurface starts a slide.
    protected static Chubby Sliding()
    {
        var chubby = Level();
        // The extra decimals show up in the debug text as "7.12".
        chubby.controller.Speed = new Vector2(7.123f, 0);
        chubby.character.LinkedInputManager.PrimaryMovement = new Vector2(1, -1);
        chubby.controller.StandingOnCollider = Ground<SlideSurface>();
        Engine.Play(0.04f);
        return chubby;
    }
}
