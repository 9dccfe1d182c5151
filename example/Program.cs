// The engine's part of a player: opens scene 0, then reads one command a line and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register();
// Load indexes SceneManager.scenes by level number, so the scene builders must be registered
// before the first load request.
Application.LoadLevel(0);
// LoadLevel only records the request. This first frame builds scene 0 at its end and sends Awake
// and OnEnable; the second runs Start and Update, so the first screen printed already shows the
// scripts' startup.
SceneManager.Frame();
SceneManager.Frame();
Print();
string line;
// Stops when a script calls Application.Quit or when input runs out.
while (!SceneManager.quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    bool done;
    try
    {
        done = Run(words);
    }
    catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
    {
        done = false;
    }
    if (done)
        Print();
    else
        Console.WriteLine("? click METHOD [ARG] | key Escape | wait SECONDS | set TYPE.FIELD VALUE");
}

static bool Run(string[] words)
{
    // Taken before the command runs, so that afterwards a destroyed first entry shows that a scene
    // load replaced these scripts.
    MonoBehaviour[] scripts = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToArray();
    if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
        SceneManager.Frame(key);
    else if (words.Length == 2 && words[0] == "wait")
        SceneManager.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
    else if (words.Length >= 2 && words[0] == "click")
    {
        // The first active script with a public method of that name is used. The words after the
        // name become its arguments, so "click changePanel 2" converts "2" to the int parameter.
        MonoBehaviour script = scripts.FirstOrDefault(s => s.GetType().GetMethod(words[1]) != null);
        MethodInfo method = script?.GetType().GetMethod(words[1]);
        if (method == null || method.GetParameters().Length != words.Length - 2)
            return false;
        object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // DoNotWrapExceptions lets a conversion error thrown inside the method reach the catch
        // above, instead of arriving wrapped in TargetInvocationException.
        method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        SceneManager.Frame();
    }
    else if (words.Length == 3 && words[0] == "set" && words[1].Contains('.'))
    {
        string[] name = words[1].Split('.');
        // For "set GameScript.gameTime 30", the script is found by its exact type name and the
        // public field by the part after the dot.
        MonoBehaviour script = scripts.FirstOrDefault(s => s.GetType().Name == name[0]);
        FieldInfo field = script?.GetType().GetField(name[1]);
        if (field == null)
            return false;
        field.SetValue(script, Convert.ChangeType(words[2], field.FieldType, CultureInfo.InvariantCulture));
        SceneManager.Frame();
    }
    else
        return false;
    // A new scene shows after its first frame.
    if (!scripts[0])
        SceneManager.Frame();
    return true;
}

// Each active object, indented under its parent, with its Text where it has one.
static void Print()
{
    Console.WriteLine("--- scene " + Application.loadedLevel);
    // Only active objects are found, so starting from the roots and recursing reaches each active
    // object once.
    foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        if (go.transform.parent == null)
            PrintObject(go.transform, "");
}

static void PrintObject(Transform transform, string indent)
{
    Text text = transform.GetComponent<Text>();
    Console.WriteLine(indent + transform.gameObject.name + (text != null ? ": " + text.text : ""));
    foreach (Transform child in transform)
        if (child.gameObject.activeSelf)
            PrintObject(child, indent + "  ");
}
