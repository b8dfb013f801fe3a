/*
 * Stores an int in PlayerPrefs under the given key, unchanged.
 */
using UnityEngine;

public static class EncryptDecrypt
{
    public static void RenvidexIntSave(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
}
