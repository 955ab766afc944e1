// Replacement for the SunCubeStudio localization package (LocalizationService and
// SunCubeStudio.Localization.UILocalization), written for this project from the game's calls.
// The table is Resources/Localization.csv, read with the game's own CSVReader.SplitCsvGrid:
// first row "Key" then one column per language; the first language is the default.
using System;
using System.Collections.Generic;
using UnityEngine;
using SunCubeStudio.Localization;

public class LocalizationService
{
    static LocalizationService instance;

    public static LocalizationService Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationService();
            }
            return instance;
        }
    }

    // language -> (key -> text)
    readonly Dictionary<string, Dictionary<string, string>> table = new Dictionary<string, Dictionary<string, string>>();
    readonly List<string> languages = new List<string>();
    string current;

    LocalizationService()
    {
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset != null && !string.IsNullOrEmpty(asset.text))
        {
            Read(asset.text);
        }
        else
        {
            Debug.LogError("Localization: Localization.csv not found; texts show their keys");
        }
        current = languages.Count > 0 ? languages[0] : "English";
    }

    void Read(string text)
    {
        // SplitCsvGrid splits lines on the platform's newline only.
        text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        string[,] grid = CSVReader.SplitCsvGrid(text);
        int columns = grid.GetLength(0);
        int rows = grid.GetLength(1);
        for (int col = 1; col < columns; col++)
        {
            string language = grid[col, 0];
            if (string.IsNullOrEmpty(language) || table.ContainsKey(language))
            {
                continue;
            }
            Dictionary<string, string> texts = new Dictionary<string, string>();
            for (int row = 1; row < rows; row++)
            {
                string key = grid[0, row];
                string value = grid[col, row];
                if (!string.IsNullOrEmpty(key) && value != null)
                {
                    texts[key] = value;
                }
            }
            table[language] = texts;
            languages.Add(language);
        }
    }

    /// <summary>The current language, by its column name; setting it re-localizes every active UILocalization.</summary>
    public string Localization
    {
        get { return current; }
        set
        {
            current = value;
            foreach (UILocalization ui in UnityEngine.Object.FindObjectsOfType<UILocalization>())
            {
                ui.Refresh();
            }
        }
    }

    /// <summary>The text of the key in the current language, or the key itself when the table has none.</summary>
    public string GetTextByKey(string key)
    {
        Dictionary<string, string> texts;
        string text;
        if (key != null && current != null && table.TryGetValue(current, out texts) && texts.TryGetValue(key, out text) && !string.IsNullOrEmpty(text))
        {
            return text;
        }
        return key;
    }
}

namespace SunCubeStudio.Localization
{
    using UnityEngine.UI;

    /// <summary>Sets its GameObject's Text from the table when enabled and when the language changes.</summary>
    public class UILocalization : MonoBehaviour
    {
        public string Key;

        void OnEnable()
        {
            Refresh();
        }

        public void Refresh()
        {
            if (string.IsNullOrEmpty(Key))
            {
                return;
            }
            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = LocalizationService.Instance.GetTextByKey(Key);
            }
        }
    }
}
