using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A table read from a CSV TextAsset: the header row names the columns, the first column is the key.
/// Plain CSV: no quoted cells.
/// </summary>
public class ICSVData<T>
{
    // key -> cells of its row, in header order.
    private readonly Dictionary<string, string[]> rows = new Dictionary<string, string[]>();
    private string[] columns = new string[0];

    protected void InitData(string name)
    {
        rows.Clear();
        string[] lines = Resources.Load<TextAsset>(name).text.Replace("\r", "").Split('\n');
        columns = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            if (string.IsNullOrWhiteSpace(lines[i])) continue;
            string[] cells = lines[i].Split(',');
            rows[cells[0]] = cells;
        }
    }

    /// <summary>
    /// The cell of that column in the key's row; the key itself when either is missing.
    /// </summary>
    protected string GetProperty(string column, string key)
    {
        int index = System.Array.IndexOf(columns, column);
        if (index < 0 || !rows.TryGetValue(key, out string[] cells) || index >= cells.Length) return key;
        return cells[index];
    }
}
