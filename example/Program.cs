// Starts the game on the stand-ins, with this program playing Unity's part: it loads the title, plays frames and sends
// the clicks and contacts that a player and the engine would, and prints what the game's scripts put on screen.
using System;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// SceneManager.LoadScene raises sceneLoaded before it returns. Each load below, GotoLevel
// included, therefore has its objects built and switched on by the time the next line runs.
SceneManager.sceneLoaded += scene =>
{
    Console.WriteLine("== scene " + scene.name);
    Scenes.Build(scene.name);
};

SceneManager.LoadScene("TitleScreen");
// At the default step of 0.02 s this plays 50 frames. The first frame gives every new script its
// Start call before the version text is read.
Engine.Play(1);
Console.WriteLine("version: " + Text("Version"));
Console.WriteLine("> Start clicked");
Find<TitleScreenManager>("TitleScreen").StartDemo();

for (int second = 1; second <= 3; second++)
{
    Engine.Play(1);
    Console.WriteLine("timer: " + Text("TimerText"));
}
var chubby = Find<Collider2D>("Chubby");
foreach (var crystal in new[] { "Crystal_1", "Crystal_2", "Crystal_3" })
{
    // SendMessage takes the place of the engine's overlap: each crystal gets Chubby's collider as
    // the contact, and the counter is printed after every pick.
    GameObject.Find(crystal).SendMessage("OnTriggerEnter2D", chubby);
    Console.WriteLine("crystals: " + Text("Crystals"));
}
GameObject.Find("Pinku_Pink").SendMessage("OnTriggerEnter2D", chubby);
Console.WriteLine("hit taken, health " + Chubby.resultHealth);
GameObject.Find("Heart").SendMessage("OnTriggerEnter2D", chubby);
Console.WriteLine("heart picked, health " + Chubby.resultHealth);
Find<StompableMiS>("Pinku_Pink").Stomp(chubby.GetComponent<CorgiController>());
Console.WriteLine("Pinku stomped, enemies killed " + MISGameManager.enemyKilled + " of " + MISGameManager.enemyOnStage);
Engine.Play(1);
MISGameManager.I.LevelFinished();
Console.WriteLine("timer at the finish: " + Text("TimerText"));
Engine.Play(1);
LevelManager.Instance.GotoLevel("ResultScreen");
// One frame lets the result screen's scripts run Start before their texts are printed.
Engine.Frame();
foreach (var text in new[] { "Time", "Crystals", "Enemies" }) Console.WriteLine(text.ToLower() + ": " + Text(text));
Console.WriteLine("> Continue clicked");
Find<ResultScreenManager>("ResultScreen").ContinueAction();
Engine.Play(1);
Console.WriteLine("> Exit clicked");
Find<TitleScreenManager>("TitleScreen").ExitGame();
Console.WriteLine("quit asked: " + Application.quitRequested);

static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
static string Text(string name) => Find<Text>(name).text;
