using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from no saved PlayerPrefs and opens its scene as the start does.
/// </summary>
public abstract class PlayTest
{
    protected readonly StringWriter output = new StringWriter();

    protected PlayTest()
    {
        File.Delete("PlayerPrefs.txt");
        Time.timeScale = 1f;
        System.Console.SetOut(output);
        Scenes.Register();
    }

    // Ends the scene that the test before left at the end of a frame, then runs the new scene's
    // first frame.
    protected T Open<T>(int scene) where T : MonoBehaviour
    {
        Application.LoadLevel(scene);
        Frame();
        SceneManager.quit = false;
        output.GetStringBuilder().Clear();
        Frame();
        return Find<T>();
    }

    protected static T Find<T>() where T : MonoBehaviour
    {
        return (T)Object.FindObjectOfType(typeof(T));
    }

    protected static void Frame(KeyCode key = KeyCode.None)
    {
        SceneManager.Frame(key);
    }

    protected static void Wait(float seconds)
    {
        SceneManager.Run(seconds);
    }

    protected int Lines(string start)
    {
        return output.ToString().Split('\n').Count(line => line.StartsWith(start));
    }
}
