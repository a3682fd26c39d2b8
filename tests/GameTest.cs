using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scenes on a reset engine: Scene-Init, then (after the 2 s boot)
/// Scene-Dev. A setup runs on the saved game between the two, as a game saved earlier would be.
/// What the game prints (sounds, SDK calls) is kept in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();
    readonly string player_prefs_path;

    protected GameTest() : this(null) { }

    protected GameTest(Action<UserData> setup, string player_prefs_path = null)
    {
        Console.SetOut(Output);
        this.player_prefs_path = player_prefs_path;
        EngineHost.Reset();
        Session.Start(player_prefs_path);
        setup?.Invoke(UserData.Instance);
        Session.Wait(2.5f);
    }

    /// <summary>Also deletes the test's PlayerPrefs file, if it had one.</summary>
    public void Dispose()
    {
        ADInterface.AnswerVideoForTests(false);
        EngineHost.Reset();
        Console.SetOut(console);
        if (player_prefs_path != null) File.Delete(player_prefs_path);
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static GameObject Named(string name) =>
        Array.Find(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == name)?.gameObject;

    protected static string Text(string name) => Named(name).GetComponent<UnityEngine.UI.Text>().text;

    protected static Inventory Grid => Inventory.Instance;

    protected static INode Item(int index, TabInventoryId tab = TabInventoryId.Weapons) => Grid.GetEquipments(index, tab);

    /// <summary>Drags from one node's place onto a point and lets the tweens end.</summary>
    protected static void DragItem(INode node, Vector2 to)
    {
        Vector2 from = node.GetPosition();
        Session.Drag(from.x, from.y, to.x, to.y);
        Session.Wait(0.5f);
    }

    /// <summary>Output printed since the last call.</summary>
    protected string Printed()
    {
        string text = Output.ToString();
        Output.GetStringBuilder().Clear();
        return text;
    }
}
