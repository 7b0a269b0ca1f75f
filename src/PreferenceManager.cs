/*
 * Keeps cash as one PlayerPrefs integer, 0 when unset; addCash adds to the stored total.
 */
using UnityEngine;

public static class PreferenceManager
{
    private const string CashKey = "Cash";

    public static void addCash(int cash)
    {
        PlayerPrefs.SetInt(CashKey, GetCash() + cash);
    }

    public static int GetCash()
    {
        return PlayerPrefs.GetInt(CashKey, 0);
    }
}
