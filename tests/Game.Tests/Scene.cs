using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: an empty scene with its own PlayerPrefs and maps folder, then the host's scene root,
/// driven with the host's own commands.
/// </summary>
public abstract class Scene : IDisposable
{
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected string Maps { get { return Path.Combine(Dir, "maps"); } }

    protected Scene()
    {
        Player.Reset();
        DOTween.KillAll();
        WJSound2D.StopAllEffect();
        Directory.CreateDirectory(Dir);
        PlayerPrefs.Folder = Dir;
        Host.BuildScene();
    }

    public void Dispose()
    {
        Directory.Delete(Dir, true);
    }

    /// <summary>Runs host command lines (click, type, drag, key, wait, show).</summary>
    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Execute(line);
    }

    protected static T Find<T>(string name) where T : Component
    {
        return Host.Find(name).GetComponent<T>();
    }

    /// <summary>Sets the maps folder and opens the level whose list cell has this model name.</summary>
    protected void OpenLevel(string cell = "0")
    {
        Run("type InputPath " + Maps, "click " + cell);
    }
}
