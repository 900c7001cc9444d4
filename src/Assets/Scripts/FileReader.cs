using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;

// Log file reader for getting AI sequence for each chair. Such as "AI0]Emotion(0,0,0,1)]Say(1,0,0,3,0,0,0,0,0,0)..."
public class FileReader
{
    /// <summary>
    /// Splits only on "\r\n", so a file with bare "\n" endings comes back as one line.
    /// </summary>
    public static string[][] readAILines(string file)
    {
        var text = File.ReadAllText(file);
        var lines = Regex.Split(text, "\r\n");
        var linesCount = lines.Length;
        var playerLines = new string[linesCount][]; 
        for (int i = 0; i < lines.Length; i++)
        {
            // Each "]" ends one step, so "AI0]Emotion(0,0,0,1)]" gives "AI0", "Emotion(0,0,0,1)"
            // and an empty last token.
            var singlePlayerLine = Regex.Split(lines[i], "]");
            playerLines[i] = singlePlayerLine;
        }
        return playerLines;
    }
}
