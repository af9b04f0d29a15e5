using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

//This script read the language files and note if English is selected as the language for the product
public class CanvasLanguageController : MonoBehaviour
{

    public TextAsset engText;

    private Dictionary<int, string> textById;

    public int TextLinesCount
    {
        get
        {
            return textById == null ? 0 : textById.Count;
        }
    }
    /// <summary>
    /// Only English is parsed; for any other language, or a missing file, textById stays null and
    /// getText returns empty strings.
    /// </summary>
    void Awake()
    {
        Language lang = LanguageController.activeLanguage;
        switch (lang)
        {
            case Language.English:
                {
                    if (engText == null)
                    {
                        return;
                    }
                    textById = parseLanguageFile(engText);
                    break;
                }
            default:
                break;
        }
    }
    public string getText(int id)
    {
        if (textById == null)
        {
            return string.Empty;
        }

        try
        {
            // Files store line breaks as a literal backslash-n, which is turned into a real
            // newline here; missing ids fall to the catch and give an empty string.
            return textById[id].Replace("\\n", "\n");
        }
        catch
        {
            return string.Empty;
        }
    }
    Dictionary<int, string> parseLanguageFile(TextAsset languageText)
    {
        // Each line is "id;text". A line that is only "\r", a blank line in a CRLF file, is
        // skipped.
        string[] items = Regex.Split(languageText.text, "\n");
        Dictionary<int, string> textById = new Dictionary<int, string>();
        foreach (string lineText in items)
        {
            if (lineText == string.Empty)
                continue;
            if (lineText == "\r")
            {
                continue;
            }
            string[] keyValue = lineText.Split(';');
            // Duplicate ids, a non-numeric id or a line without ';' throw here.
            textById.Add(int.Parse(keyValue[0]), keyValue[1]);
        }
        return textById;
    }
}
