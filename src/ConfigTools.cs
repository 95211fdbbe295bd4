/*
 * Parses comma-separated integers, e.g. "1,2,3" → a new array [1,2,3]; any bad entry makes
 * int.Parse throw.
 */
using UnityEngine;

public class ConfigTools  {

    public static void StrToIntArray(string data, ref int[] res)
    {
        string[] parts = data.Split(',');
        res = new int[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            res[i] = int.Parse(parts[i]);
        }
    }
}
