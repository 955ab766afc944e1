// What a player sees and taps: prints the screen as text and taps buttons by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class ScreenText
{
    /// <summary>
    /// Indexed by the square's type code: T, straight, L, cross, end, start.
    /// </summary>
    static readonly string[] Shapes = { "T", "I", "L", "X", "E", "S" };

    /// <summary>The canvas's panels from the last active full-screen one on: the ones before it are hidden.</summary>
    static List<GameObject> Panels()
    {
        // The canvas is the first screen's parent, so Build must have run before this is called.
        Transform canvas = SceneBuilder.Screens[0].transform.parent;
        var panels = new List<GameObject>();
        foreach (Transform child in canvas)
        {
            // With the main and game panels both active, the list is cleared at MainPanel and
            // again at GamePanel, so only GamePanel and the canvas children after it remain.
            if (SceneBuilder.Screens.Contains(child.gameObject) && child.gameObject.activeInHierarchy) panels.Clear();
            panels.Add(child.gameObject);
        }
        return panels;
    }

    static bool Shown(GameObject go)
    {
        Vector3 s = go.transform.localScale;
        // A zero x or y scale counts as hidden, as for the coming-soon text.
        return go.activeInHierarchy && s.x != 0 && s.y != 0;
    }

    public static bool Visible(GameObject go)
    {
        // Every ancestor up to the root must be shown too, not just the object itself.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (!Shown(t.gameObject)) return false;
        Graphic graphic = go.GetComponent<Graphic>();
        // A disabled Graphic or one with alpha 0 makes the object invisible; an object with no
        // Graphic is visible.
        return graphic == null || (graphic.enabled && graphic.color.a > 0);
    }

    public static string Print()
    {
        var sb = new StringBuilder();
        foreach (GameObject panel in Panels())
        {
            var lines = new StringBuilder();
            Write(panel, 0, lines);
            // The panel's name is printed only when something under it printed, and never for a
            // panel that is itself a Text.
            if (lines.Length > 0 && panel.GetComponent<Text>() == null) sb.Append(panel.name + Environment.NewLine);
            sb.Append(lines);
        }
        return sb.ToString();
    }

    static void Write(GameObject go, int depth, StringBuilder sb)
    {
        if (!Shown(go)) return;
        string indent = new string(' ', depth * 2);
        Button button = go.GetComponent<Button>();
        Text text = go.GetComponent<Text>();
        GridLayoutGroup grid = go.GetComponent<GridLayoutGroup>();
        if (button != null && Visible(go))
        {
            Image image = go.GetComponent<Image>();
            string sprite = image != null && image.sprite != null ? " " + image.sprite.name : "";
            sb.AppendLine(indent + "[" + go.name + "]" + sprite + (button.enabled ? "" : " (disabled)"));
        }
        if (text != null && text.text != "" && Visible(go)) sb.AppendLine(indent + go.name + ": " + text.text);
        if (grid != null)
        {
            // With 4 columns and 10 shown cells, the rows printed hold 4, 4 and 2 cells; a grid's
            // children are not written any deeper.
            var cells = go.transform.Cast<Transform>().Where(t => Shown(t.gameObject)).Select(t => Cell(t.gameObject)).ToList();
            for (int i = 0; i < cells.Count; i += grid.constraintCount)
                sb.AppendLine(indent + "  " + string.Join(" ", cells.Skip(i).Take(grid.constraintCount)));
            return;
        }
        foreach (Transform child in go.transform) Write(child.gameObject, depth + 1, sb);
    }

    static string Cell(GameObject go)
    {
        TSSquare square = go.GetComponent<TSSquare>();
        if (square != null)
        {
            // Type 4 counts as lit when its LED Animator's "status" is 1; any other type asks the
            // square itself.
            bool lit = square.GetIType() == 4 ? square.ledSquare.GetComponent<Animator>().GetInteger("status") == 1 : square.isTurnedOn();
            // A type 2 square turned 90 degrees and lit prints as "L90*", padded to six
            // characters.
            return (Shapes[square.GetIType()] + (int)square.rotateSquare.transform.localEulerAngles.z + (lit ? "*" : "")).PadRight(6);
        }
        TSLevelButton level = go.GetComponent<TSLevelButton>();
        if (level == null) return go.name;
        // A level button whose Button is disabled prints as locked.
        if (!go.GetComponent<Button>().enabled) return (level.LevelText.text + ":locked").PadRight(8);
        int stars = new[] { level.Star1, level.Star2, level.Star3 }.Count(s => s.GetComponent<Animator>().GetInteger("status") == 1);
        return (level.LevelText.text + ":" + new string('*', stars) + (level.medalImg.gameObject.activeSelf ? "M" : "")).PadRight(8);
    }

    static string BaseName(GameObject go)
    {
        // "(Clone)" is seven characters, so "LevelBtn(Clone)" becomes "LevelBtn" and copies answer
        // to their template's name.
        return go.name.EndsWith("(Clone)") ? go.name.Substring(0, go.name.Length - 7) : go.name;
    }

    /// <summary>Taps the n-th active button of that name that can be reached on the screen, in hierarchy
    /// order, in the next frame; returns what went wrong, or null.</summary>
    public static string Click(string name, int n)
    {
        var buttons = new List<Button>();
        List<GameObject> panels = Panels();
        // A panel whose own image is on covers the screen: the panels under it take no taps.
        int top = panels.FindLastIndex(p => p.activeInHierarchy && p.GetComponent<Image>() is Image cover && cover.enabled);
        // With no cover, FindLastIndex gives -1 and Max makes it 0, so every listed panel is
        // searched.
        foreach (GameObject panel in panels.Skip(Math.Max(top, 0)))
            buttons.AddRange(panel.GetComponentsInChildren<Button>().Where(b => BaseName(b.gameObject) == name));
        if (n >= buttons.Count) return "No button " + name + " " + n + " on the screen.";
        Button button = buttons[n];
        if (!Visible(button.gameObject) || !button.enabled) return "Button " + name + " " + n + " is hidden or disabled: nothing happens.";
        // The tap is only queued here, so Program runs one second after each click before it
        // prints.
        Player.SendInput(button.onClick.Invoke);
        return null;
    }
}
