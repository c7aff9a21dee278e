// The player's side of the scene: runs one user command (click, type, choose, key, wait, screen,
// add, quit) and prints the screen: each shown dialog with its texts, fields, toggles and buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LauncherScene
{
    public readonly MainUIManager UI;
    public LauncherScene(MainUIManager ui) { UI = ui; }

    public Dialog Dialog(UI_TYPE type) => UI.m_ListDialog.Find(d => d.m_UIType == type);

    /// <summary>The GameObject at PATH: a dialog's UI_TYPE, then GameObject names below it (NAME#N: the Nth of that name).</summary>
    public GameObject Find(string path)
    {
        var parts = path.Split('/');
        var t = UI.m_ListDialog.FirstOrDefault(d => d.name == parts[0])?.transform ?? GameObject.Find(parts[0])?.transform;
        foreach (var name in parts.Skip(1).Select(part => part.Split('#')))
            t = t?.Cast<Transform>().Where(c => c.name == name[0]).ElementAtOrDefault(name.Length > 1 ? int.Parse(name[1]) - 1 : 0);
        if (t == null) throw new ArgumentException("no such object: " + path);
        return t.gameObject;
    }

    /// <summary>Runs one command line; returns the seconds to wait before the next, or -1 to quit.</summary>
    public float Run(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return 0;
        try
        {
            switch (words[0])
            {
                case "click": EventSystem.Click(Find(words[1])); break;
                case "type": Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : ""; break;
                case "choose": Find(words[1]).GetComponent<Dropdown>().value = int.Parse(words[2]); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1], true)); break;
                case "wait": return float.Parse(words[1], CultureInfo.InvariantCulture);
                case "screen": Console.Write(Screen()); break;
                case "add": new GameObject(words[1], typeof(MainUIManager).Assembly.GetType(words[1]) is Type t && t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract ? t : throw new ArgumentException("no such script: " + words[1])); break;
                case "quit": return -1;
                default: Console.WriteLine("commands: click PATH | type PATH TEXT | choose PATH INDEX | key NAME | wait SECONDS | screen | add TYPE | quit"); break;
            }
        }
        catch (Exception ex) when (ex is ArgumentException || ex is IndexOutOfRangeException || ex is FormatException || ex is NullReferenceException)
        {
            Console.WriteLine("! " + ex.Message);
        }
        return 0;
    }

    public string Screen()
    {
        var sb = new StringBuilder();
        foreach (var dialog in UI.m_ListDialog.Where(d => d.gameObject.activeInHierarchy))
        {
            sb.AppendLine("== " + dialog.name + " ==");
            Print(dialog.transform, "", sb);
        }
        return sb.ToString();
    }

    static void Print(Transform t, string path, StringBuilder sb)
    {
        var seen = new Dictionary<string, int>();
        foreach (Transform child in t)
        {
            var n = seen[child.name] = seen.GetValueOrDefault(child.name) + 1;
            if (!child.gameObject.activeSelf) continue;
            var p = path + child.name + (n > 1 ? "#" + n : "");
            var go = child.gameObject;
            if (go.GetComponent<InputField>() is InputField field) sb.AppendLine($"  [{p}] = \"{field.text}\"");
            else if (go.GetComponent<Dropdown>() is Dropdown drop) sb.AppendLine($"  [{p}] <{(drop.options.Count > drop.value ? drop.options[drop.value].text : "")}> of {drop.options.Count}");
            else if (go.GetComponent<Toggle>() is Toggle toggle) sb.AppendLine($"  ({(toggle.isOn ? "x" : " ")}) {p}{Label(go)}");
            else if (go.GetComponent<Button>() != null) sb.AppendLine($"  <{p}>{Label(go)}");
            else if (go.GetComponent<Slider>() is Slider slider) sb.AppendLine($"  {p}: {slider.value:0.00}");
            else if (go.GetComponent<Text>() is Text text && !string.IsNullOrEmpty(text.text)) sb.AppendLine($"  {p}: {text.text}");
            if (go.GetComponent<InputField>() == null && go.GetComponent<Dropdown>() == null) Print(child, p + "/", sb);
        }
    }

    static string Label(GameObject go)
    {
        var text = go.GetComponentsInChildren<Text>().FirstOrDefault(x => !string.IsNullOrEmpty(x.text));
        return text == null ? "" : " \"" + text.text + "\"";
    }
}
