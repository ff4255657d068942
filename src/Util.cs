/*
 * Helpers over PlayerPrefs int settings, each SaveInfo also writing them out, plus a parity test
 * and a digit parser.
 */
using System.Linq;
using UnityEngine;

public static class Util
{
    public static int GetInfo(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SaveInfo(int value, string key)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    //Even counters mean on / English
    public static bool CheckPar(int n)
    {
        return n % 2 == 0;
    }

    //Leaderboard's formatted score ("1,234") as an int
    public static int StringToInt(string s)
    {
        string digits = new string(s.Where(char.IsDigit).ToArray());
        // "1,234" keeps 1234; no digits gives 0.
        return digits.Length > 0 ? int.Parse(digits) : 0;
    }
}
