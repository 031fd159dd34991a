// The start: loads a scene (MainMenu unless named) and plays it from typed commands, one a line,
// running one frame after each.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Printed for any unknown word, including an empty line.
const string usage = @"commands, one a line:
  wait S              run S seconds of frames
  press / release     hold / let go of the screen
  key NAME            hold that key (Escape) for one frame
  click TYPE.METHOD   a UI button: that public method on the active TYPE (MenuLogic.Play, GameLogic.Pause ...)
  type NAME TEXT      the text of the input field NAME
  tap NAME            touch the oldest active object called NAME
  touch A B           the oldest active objects called A and B meet
  show                the active objects, the camera's colour, timeScale and the saved prefs";

// Registration has to come first, because building the scene looks up its builder by name.
Host.Register();
// LoadScene only marks the scene as pending. The first frame builds it at its end, and the second
// runs Start and then Update.
SceneManager.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
Engine.Frame();
Engine.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    // The limit of 3 keeps the rest of the line whole, so the TEXT given to type may contain
    // spaces.
    string[] word = line.Trim().Split(' ', 3);
    try
    {
        switch (word[0])
        {
            case "wait":
                for (int i = 1; i < Math.Round(double.Parse(word[1]) / 0.02); i++)
                {
                    Engine.Frame();
                }
                break;
            case "press": Engine.Press(); break;
            case "release": Engine.Release(); break;
            case "key": Engine.Hold(Enum.Parse<KeyCode>(word[1])); break;
            case "click":
                string[] part = word[1].Split('.');
                Component target = Engine.Components.First(c => c.GetType().Name == part[0]);
                // The first active component whose type has that name is used; only public methods
                // are found. DoNotWrapExceptions lets the method's own error message reach the
                // catch below.
                target.GetType().GetMethod(part[1]).Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                break;
            // With no text given, the field is cleared.
            case "type": Host.Find(word[1]).GetComponent<Text>().text = word.Length > 2 ? word[2] : ""; break;
            case "tap": Engine.Tap(Host.Find(word[1])); break;
            case "touch": Engine.Touch(Host.Find(word[1]), Host.Find(word[2])); break;
            case "show": Show(); break;
            default: Console.WriteLine(usage); break;
        }
    }
    catch (Exception e)
    {
        // Parse errors, unknown names and script exceptions all end here; the loop goes on, and
        // the frame below still runs.
        Console.WriteLine("error: " + e.Message);
    }
    // Engine.Frame clears press, release and key at its end, so each of these lasts exactly this
    // one frame.
    Engine.Frame();
}

static void Show()
{
    foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
    {
        // The first text found wins; otherwise a sprite name is shown, and with neither the look
        // is empty.
        string look = o.GetComponent<TMP_Text>()?.text ?? o.GetComponent<Text>()?.text ?? o.GetComponent<TextMesh>()?.text
            ?? (o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<Image>()?.sprite)?.name;
        Transform t = o.transform;
        Console.WriteLine($"{o.name} at {t.position} z {t.rotation.eulerAngles.z:F1} scale {t.localScale} {look}");
    }
    Console.WriteLine($"camera {Camera.main.backgroundColor}, timeScale {Time.timeScale}");
    Console.WriteLine("prefs " + string.Join(", ", Engine.Prefs.Select(p => p.Key + "=" + p.Value)));
}
