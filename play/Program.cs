// The start: loads the scene and does Unity's part for it, running frames of game time, taking the
// player's input from standard input, one command a line, and printing the screen after each.
using System;
using System.Globalization;
using System.Linq;
using SecretIO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Loads the scene, prints the first screen, then reads commands until standard input ends,
    /// printing the screen again after each line that Run accepts and an error line for each it
    /// rejects.
    /// </summary>
    public static void Main()
    {
        Engine.Load(Scene.Build);
        // Start methods only run inside Engine.Step, so this one frame is what lets
        // UIScreenController open the main menu before the first print.
        Engine.Step();
        Print();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Run(line))
                Print();
            else
                Console.WriteLine("error: cannot read \"" + line + "\"");
        }
    }

    /// <summary>
    /// Runs one console command; false when the line cannot be read.
    /// </summary>
    public static bool Run(string line)
    {
        // At most three words are kept, so everything after the control name stays together: "type
        // nameInput Ann Lee" sets the text "Ann Lee".
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : null;
        float x, y;

        // The key joins the command word and the word count, so "touch 10 20" gives "touch/3"; an
        // empty line gives "/0", and a known command with the wrong count, such as "click" alone,
        // matches no case and returns false.
        switch (words.FirstOrDefault() + "/" + words.Length)
        {
            case "type/3":
            case "type/2":
                // A missing or inactive control only prints Find's message; the line still counts
                // as read, so the screen is printed again.
                var input = Find<InputField>(name);
                if (input != null)
                    input.text = words.Length > 2 ? words[2] : string.Empty;
                return true;
            case "click/2":
                var button = Find<Button>(name);
                if (button != null)
                    button.onClick.Invoke();
                return true;
            case "toggle/2":
                var toggle = Find<Toggle>(name);
                // This only switches a toggle on; no command sets isOn to false.
                if (toggle != null)
                    toggle.isOn = true;
                return true;
            case "key/2":
                KeyCode key;
                // "key none" stops holding a key; any other word is matched to a KeyCode name
                // regardless of case, and an unknown name fails the line.
                if (name == "none")
                    Input.Hold(null);
                else if (Enum.TryParse(name, true, out key))
                    Input.Hold(key);
                else
                    return false;
                return true;
            case "touch/3":
                if (!Number(name, out x) || !Number(words[2], out y))
                    return false;
                Input.SetPointer(new Vector3(x, y));
                // One frame runs right after each pointer change, so Update methods see the new
                // pointer before the next command is read.
                Engine.Step();
                return true;
            case "release/1":
                Input.SetPointer(null);
                Engine.Step();
                return true;
            case "wait/2":
                if (!Number(name, out x))
                    return false;
                // Engine.Run rounds the seconds to whole frames of 0.02: "wait 1" runs 50 frames,
                // and "wait 0.005" runs none.
                Engine.Run(x);
                return true;
        }
        return false;
    }

    static bool Number(string text, out float value)
    {
        // The invariant culture makes "0.5" parse the same way on any system locale.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // The named control, or null with a message when there is none or it is not active.
    static T Find<T>(string name) where T : Behaviour
    {
        // Engine.All also yields inactive controls, so the first control with this name is chosen
        // before the active check is made.
        var control = Engine.All<T>().FirstOrDefault(c => c.gameObject.name == name);
        if (control == null)
            Console.WriteLine("no " + typeof(T).Name + " " + name);
        else if (!control.gameObject.activeInHierarchy)
            Console.WriteLine(name + " is not active");
        else
            return control;
        return null;
    }

    public static void Print()
    {
        Console.WriteLine("screen: " + UIScreenController.instance.CurrentScreenType);
        // Components print in creation order; a Text shows only while its alpha is above zero, and
        // a sprite prints its world position to at most two decimals, such as (1.5, 0.33).
        foreach (var component in Engine.All<Component>().Where(c => c.gameObject.activeInHierarchy))
        {
            var text = component as Text;
            var input = component as InputField;
            if (text != null && text.color.a > 0)
                Console.WriteLine(component.gameObject.name + ": " + text.text);
            else if (input != null)
                Console.WriteLine(component.gameObject.name + ": " + input.text);
            else if (component is SpriteRenderer)
                Console.WriteLine(component.gameObject.name + " at " + string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", component.transform.position.x, component.transform.position.y));
        }
    }
}
