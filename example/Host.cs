// The start: plays the part of the Unity player and the game's scene. It builds the scene the scripts
// expect, runs frames on the stand-in engine and turns typed commands into taps, presses and keys.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Builds the scene as the game's scene held it: the scene root, the main camera under a parent
    /// of its own, the NGUI root with its camera and anchor, and the Client and RunSdk objects.
    /// </summary>
    public static void Boot()
    {
        Engine.Reset();
        iTweenPath.Clear();
        Screen.width = 1280;
        Screen.height = 720;

        new GameObject("Scene Root");
        GameObject cameraParent = new GameObject("Main Camera Root");
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.parent = cameraParent.transform;

        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<UIRoot>().activeHeight = 640;
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.AddComponent<Camera>();
        uiCamera.transform.parent = uiRoot.transform;
        new GameObject("Anchor").transform.parent = uiRoot.transform;

        new GameObject("Client").AddComponent<Client>();
        new GameObject("RunSdk").AddComponent<RunSdk>();
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one typed command and runs its frames; returns false on quit.
    /// </summary>
    public static bool Do(string line, TextWriter screen)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
            case "press":
            case "release":
                GameObject node = Node(arg);
                if (node == null)
                {
                    screen.WriteLine("no active node " + arg);
                }
                else if (words[0] == "click")
                {
                    node.SendMessage("OnClick");
                }
                else
                {
                    node.SendMessage("OnPress", words[0] == "press");
                }
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(arg), Number(words[2]), 0);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(arg), 0, 0);
                break;
            case "wait":
                for (int i = Mathf.CeilToInt(Number(arg) / Engine.FrameTime); i > 1; i--)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                screen.Write(Show());
                break;
            case "quit":
                return false;
            default:
                screen.WriteLine("unknown command " + words[0]);
                return true;
        }
        Engine.Frame();
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// The active node at a path under the UI anchor, e.g. MainPanel/start; null when there is none.
    /// </summary>
    public static GameObject Node(string path)
    {
        Transform t = GameObject.Find("Anchor").transform.Find(path);
        return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
    }

    /// <summary>
    /// The screen as text: the active window nodes, each with its label's text or its sprite's name.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        Transform anchor = GameObject.Find("Anchor").transform;
        for (int i = 0; i < anchor.childCount; i++)
        {
            Show(anchor.GetChild(i), 0, text);
        }
        return text.ToString();
    }

    static void Show(Transform node, int depth, StringBuilder text)
    {
        if (!node.gameObject.activeSelf)
        {
            return;
        }
        text.Append(' ', depth * 2).Append(node.name);
        UILabel label = node.GetComponent<UILabel>();
        UISprite sprite = node.GetComponent<UISprite>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            text.Append(": ").Append(label.text.Replace("\n", " / "));
        }
        else if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
        {
            text.Append(" [").Append(sprite.spriteName).Append(']');
        }
        text.AppendLine();
        for (int i = 0; i < node.childCount; i++)
        {
            Show(node.GetChild(i), depth + 1, text);
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null && Do(line, Console.Out))
        {
        }
    }
}
