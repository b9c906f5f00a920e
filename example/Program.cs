/*
 * Drives the game from text commands. It registers the scenes, loads the main one and runs one
 * frame, then reads standard input line by line, skipping blank lines and lines starting with #.
 * Each line's words go to Run, which acts on the live objects: calling view methods, pressing
 * buttons, holding keys and running frames. The show command prints the active object tree through
 * ShowInto and Describe. An exception from any command is printed after "? " and the loop goes on,
 * so one bad line does not end the run.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Builds the scenes, loads the main scene, then runs the
/// commands read from standard input (see README.md) until quit, the end of input or
/// Application.Quit.
/// </summary>
public static class Program
{
    private const float FrameSeconds = 0.05f;

    public static void Main()
    {
        SceneBuilder.Register();
        SceneManager.LoadScene(SceneIndex.MainScene);
        Host.Frame(FrameSeconds);
        string line;
        // Host.quit is checked before each read, so a quit raised during a frame stops the loop
        // without consuming another line.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so "wait   1" gives two words.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Click reaches its method through reflection, which wraps the thrown exception,
                // so the inner one's message is the useful one.
                Console.WriteLine("? " + (e.InnerException ?? e).Message);
            }
        }
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same under any locale.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "press":
                // Only interactable buttons with exactly this name count; the optional second word
                // picks among them, and an index past the end throws and is reported as "? ...".
                var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == words[1] && b.interactable).ToArray();
                buttons[words.Length > 2 ? int.Parse(words[2]) : 0].onClick.Invoke();
                break;
            case "key":
                // The word must be a KeyCode member name; one frame runs so the held key is seen.
                Host.HoldKey((KeyCode) Enum.Parse(typeof(KeyCode), words[1]));
                Host.Frame(FrameSeconds);
                break;
            case "background":
            case "foreground":
                // background sends true and foreground sends false to OnApplicationPause.
                Host.SendToAll("OnApplicationPause", words[0] == "background");
                break;
            case "seed":
                UnityEngine.Random.InitState(int.Parse(words[1]));
                break;
            case "show":
                var screen = new StringBuilder();
                // Starts only from root objects, so each object is printed once, under its root.
                foreach (var root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                {
                    ShowInto(root, 0, screen);
                }
                Console.Write(screen);
                break;
            default:
                Console.WriteLine("? unknown command " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Runs the game for that much game time.
    /// </summary>
    public static void Wait(float seconds)
    {
        // With seconds 1.0 this runs 20 frames; the 0.001 margin keeps a sum of 0.05 steps that
        // lands just under 1.0 from running a 21st.
        for (float done = 0f; done < seconds - 0.001f && !Host.quit; done += FrameSeconds)
        {
            Host.Frame(FrameSeconds);
        }
    }

    /// <summary>
    /// Calls a public method on the active component of that type, as a button bound to it would.
    /// </summary>
    private static void Click(string target, string argument)
    {
        // The target is "Type.Method"; without a dot, parts[1] throws and the error is printed.
        var parts = target.Split('.');
        var type = typeof(View).Assembly.GetType(parts[0]);
        // A null result means no active object has that component, which is reported instead of
        // invoking.
        var component = UnityEngine.Object.FindObjectOfType(type);
        if (component == null)
        {
            Console.WriteLine("? no active " + parts[0]);
            return;
        }
        var method = type.GetMethod(parts[1]);
        var parameters = method.GetParameters();
        // Only the first parameter is filled, converted from the text, so an argument "2" for an
        // int parameter becomes 2.
        var args = parameters.Length == 0 ? null : new object[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
        method.Invoke(component, args);
    }

    /// <summary>
    /// Adds the active objects that show something, and those holding them, indented by depth.
    /// </summary>
    private static bool ShowInto(Transform transform, int depth, StringBuilder lines)
    {
        // An inactive object hides its whole subtree.
        if (!transform.gameObject.activeInHierarchy)
        {
            return false;
        }
        // Children go into their own buffer so the parent's line can be written first, and only if
        // something below it is shown.
        var children = new StringBuilder();
        bool childShown = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            childShown |= ShowInto(transform.GetChild(i), depth + 1, children);
        }
        var details = Describe(transform);
        // A node with no details and no shown child is left out, which prunes empty containers.
        if (details == null && !childShown)
        {
            return false;
        }
        // Two spaces of indent per depth; null details add nothing after the name.
        lines.Append(new string(' ', depth * 2)).Append(transform.name).Append(details).AppendLine();
        lines.Append(children);
        return true;
    }

    private static string Describe(Transform transform)
    {
        var text = transform.GetComponent<Text>();
        var image = transform.GetComponent<Image>();
        var button = transform.GetComponent<Button>();
        var group = transform.GetComponent<CanvasGroup>();
        // The camera shows only its local position.
        if (transform.GetComponent<CameraFxHandle>() != null)
        {
            return " at " + transform.localPosition;
        }
        if (text == null && image == null && button == null && group == null)
        {
            return null;
        }
        var details = new StringBuilder();
        if (text != null)
        {
            details.Append(": ").Append(text.text);
        }
        if (image != null && image.sprite != null)
        {
            details.Append(" [").Append(image.sprite.name).Append(']');
        }
        // Fill is shown only when below full, e.g. 0.25 prints " fill=0.25".
        if (image != null && image.fillAmount < 1f)
        {
            details.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        }
        if (image != null && image.material != null)
        {
            details.Append(" (").Append(image.material.name).Append(')');
        }
        var position = ((RectTransform) transform).anchoredPosition;
        // A zero position is left out to keep lines short.
        if (position.x != 0f || position.y != 0f)
        {
            details.Append(" at ").Append(position);
        }
        if (button != null && !button.interactable)
        {
            details.Append(" (off)");
        }
        if (group != null)
        {
            details.Append(" alpha=").Append(group.alpha.ToString("0.00", CultureInfo.InvariantCulture));
        }
        return details.ToString();
    }
}
