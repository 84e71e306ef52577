using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads a sheet shipped as "Resources/&lt;path&gt;.csv" next to the game's assembly: the first line
/// names the columns, every further line becomes one row keyed by those names. Cells stay strings.
/// </summary>
public static class CSVReader
{
    /// <summary>
    /// A missing file logs an error and gives no rows. Empty lines are skipped; a row with fewer
    /// cells than the header leaves the missing columns out.
    /// </summary>
    public static List<Dictionary<string, object>> Read(string file)
    {
        var list = new List<Dictionary<string, object>>();
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", file + ".csv");

        if (!File.Exists(path))
        {
            Debug.LogError("CSV not found: " + path);
            return list;
        }

        string[] lines = File.ReadAllLines(path);
        if (lines.Length == 0)
        {
            return list;
        }

        List<string> header = SplitLine(lines[0]);

        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length == 0)
            {
                continue;
            }

            List<string> values = SplitLine(lines[i]);
            var entry = new Dictionary<string, object>();
            for (int j = 0; j < header.Count && j < values.Count; j++)
            {
                entry[header[j]] = values[j];
            }
            list.Add(entry);
        }

        return list;
    }

    /// <summary>
    /// Splits at commas outside double quotes; a quoted cell may hold commas and "" for a quote.
    /// </summary>
    private static List<string> SplitLine(string line)
    {
        var cells = new List<string>();
        var cell = new System.Text.StringBuilder();
        bool inQuotes = false;

        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (inQuotes)
            {
                if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    inQuotes = false;
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Clear();
            }
            else if (c != '\r')
            {
                cell.Append(c);
            }
        }
        cells.Add(cell.ToString());

        return cells;
    }
}
