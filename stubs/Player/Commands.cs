// Stand-in for a player's hands and eyes: the input lines that wait for an object, click (pointer down and click), tap, type, pick, follow a link and look at the screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Commands
    {
        // False while the target is not on screen (its message is printed only on the last try).
        public static bool Execute(string command, string rest, TextWriter output, bool lastTry)
        {
            switch (command)
            {
                case "click":
                    var buttons = Find<Selectable>(rest).Where(b => (b is Button || b is Toggle) && b.IsActive()).ToArray();
                    var button = buttons.FirstOrDefault(b => b.IsInteractable());
                    if (button == null)
                    {
                        // Only a missing button is waited for; one that is there but not
                        // interactable is reported at once, where a player would wait for it.
                        if (buttons.Length == 0 && !lastTry)
                        {
                            return false;
                        }
                        output.WriteLine("click: no active, interactable button " + rest);
                        return true;
                    }
                    EventSystem.current.SimulateClick(button.gameObject);
                    break;
                case "tap":
                    var xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    EngineLoop.Tap(xy[0], xy[1]);
                    EventSystem.current.SimulateTap(new Vector2(xy[0], xy[1]));
                    break;
                case "type":
                    var parts = rest.Split(new[] { ' ' }, 2);
                    var field = Find<InputField>(parts[0]).FirstOrDefault(f => f.IsActive());
                    if (field == null)
                    {
                        if (!lastTry)
                        {
                            return false;
                        }
                        output.WriteLine("type: no active input field " + parts[0]);
                        return true;
                    }
                    // The whole text is set in one step and end of edit is raised once, without
                    // the field being focused or typed into key by key as a player would.
                    field.text = parts.Length > 1 ? parts[1] : "";
                    field.onEndEdit.Invoke(field.text);
                    break;
                case "pick":
                    var pick = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var dropdowns = Find<Dropdown>(pick[0]).Where(d => d.IsActive()).ToArray();
                    var dropdown = dropdowns.FirstOrDefault(d => d.IsInteractable());
                    if (dropdown == null)
                    {
                        if (dropdowns.Length == 0 && !lastTry)
                        {
                            return false;
                        }
                        output.WriteLine("pick: no active, interactable dropdown " + pick[0]);
                        return true;
                    }
                    // Sets the value directly instead of opening the list and clicking an item, so
                    // no list objects appear on screen.
                    dropdown.value = int.Parse(pick[1], CultureInfo.InvariantCulture);
                    break;
                case "wait":
                    if (Find<Transform>(rest).Length == 0)
                    {
                        if (!lastTry)
                        {
                            return false;
                        }
                        output.WriteLine("wait: no active object " + rest);
                    }
                    break;
                case "link":
                    Firebase.DynamicLinks.DynamicLinks.Receive(rest);
                    break;
                case "dump":
                    Dump(output);
                    break;
                default:
                    output.WriteLine("unknown input line: " + command + " " + rest);
                    break;
            }
            return true;
        }

        // The components T on active objects whose path is the given one or ends with "/" + it.
        static T[] Find<T>(string path) => EngineLoop.ActiveObjects()
            .Where(e => e.path == path || e.path.EndsWith("/" + path))
            .Select(e => e.go.GetComponents<T>().FirstOrDefault())
            .Where(c => c != null)
            .ToArray();

        static void Dump(TextWriter output)
        {
            foreach (var (path, go) in EngineLoop.ActiveObjects())
            {
                var line = new string(' ', 2 * path.Count(c => c == '/')) + go.name;
                foreach (var c in go.GetComponents<Component>())
                {
                    switch (c)
                    {
                        case Text t when t.enabled:
                            line += " \"" + t.text + "\"";
                            break;
                        case Image i when i.enabled:
                            line += " [image " + (i.sprite != null ? i.sprite.name : "none") + "]";
                            break;
                        case Button b:
                            line += b.IsInteractable() ? " [button]" : " [button, not interactable]";
                            break;
                        case Toggle toggle:
                            line += (toggle.isOn ? " [toggle on" : " [toggle off") + (toggle.IsInteractable() ? "]" : ", not interactable]");
                            break;
                        case Dropdown d:
                            line += " [dropdown \"" + (d.value < d.options.Count ? d.options[d.value].text : "") + "\"]";
                            break;
                        case ScrollRect sr when sr.content != null:
                            line += " [scrolled " + sr.content.anchoredPosition.x + "," + sr.content.anchoredPosition.y + "]";
                            break;
                        case InputField f:
                            line += " [input \"" + f.text + "\"]";
                            break;
                    }
                }
                output.WriteLine(line);
            }
        }
    }
}
