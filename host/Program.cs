// The start: plays the engine's part. It loads scene 0, runs its frame, then reads one command a
// line from standard input (see README.md) until the input ends, `quit`, or Application.Quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Engine.Load calls this to build and name each scene, so it has to be set before the first Load.
Engine.scenes = Scenes.Build;
Engine.Load(0);
// One frame runs before any input is read, so scene 0 has had its first Update when the first
// command arrives.
Engine.Frame();
string line;
// Engine.quit is tested before the read, so a quit during the last command ends the loop without
// waiting for another line.
while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
    Commands.Run(line);

public static class Commands
{
    public static void Run(string line)
    {
        // A blank line gives no words and falls to case null. A command missing its argument, such
        // as a bare click, fails at words[1].
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                Click(words[1]);
                Engine.Frame();
                break;
            case "key":
                // The key counts as down for this one frame. Frame then moves it into keysUp for
                // the next frame's GetKeyUp and clears keysDown.
                Input.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame();
                break;
            case "rightclick":
                Input.rightButtonDown = true;
                Engine.Frame();
                break;
            case "stick":
                Input.axes["Horizontal"] = Number(words[1]);
                Input.axes["Vertical"] = Number(words[2]);
                // No frame runs here. The axes keep these values for every later frame until the
                // next stick command.
                break;
            case "wait":
                // Seconds become frames of Time.step: wait 1 runs 50 frames, and wait 0.01 gives
                // 0.5, which rounds to even, 0, so it runs none.
                for (int frames = (int)Math.Round(Number(words[1]) / Time.step); frames > 0 && !Engine.quit; frames--)
                    Engine.Frame();
                break;
            case "look":
                Console.WriteLine("scene " + Application.loadedLevel);
                foreach (var root in Engine.objects.Where(o => o.transform.parent == null))
                    Look(root.transform, "  ");
                break;
            case null:
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static void Look(Transform t, string indent)
    {
        // An inactive object hides its whole subtree, whatever the children's own activeSelf.
        if (!t.gameObject.activeSelf)
            return;
        Console.WriteLine(indent + t.name + Shows(t.gameObject));
        foreach (Transform child in t)
            Look(child, indent + "  ");
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>What a UI button's click does: the public handler on the scene's active behaviours.</summary>
    static void Click(string handler)
    {
        // Matches every enabled behaviour on an active object whose type has a public
        // parameterless method of that name, and calls each of them in object order.
        var receivers = Engine.Active<MonoBehaviour>(b => b.enabled && b.GetType().GetMethod(handler, Type.EmptyTypes) != null);
        foreach (var b in receivers)
            b.GetType().GetMethod(handler, Type.EmptyTypes).Invoke(b, null);
        if (receivers.Count == 0)
            Console.WriteLine("nothing here handles " + handler);
    }

    static string Shows(GameObject go) => string.Concat(
        go.GetComponent<UILabel>() is UILabel label ? " \"" + label.text + "\"" : "",
        go.GetComponent<UISprite>() is UISprite sprite ? FormattableString.Invariant($" fill {sprite.fillAmount:0.00}") : "",
        go.GetComponent<UISlider>() is UISlider slider ? FormattableString.Invariant($" value {slider.value:0.00}") : "",
        go.GetComponent<Image>() is Image image ? " sprite " + image.sprite?.name : "",
        go.GetComponent<Animator>()?.lastTrigger is string trigger ? " trigger " + trigger : "",
        go.GetComponent<TweenScale>() is TweenScale { enabled: true } ? " scale " + go.transform.localScale : "",
        go.GetComponent<Animator>() != null || go.GetComponent<NavMeshAgent>() != null || go.GetComponent<hoMove>() != null
            ? " at " + go.transform.position + " facing " + go.transform.forward : "");
}
