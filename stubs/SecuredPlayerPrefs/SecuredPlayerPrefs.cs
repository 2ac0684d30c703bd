// Stand-in for the SecuredPlayerPrefs plug-in: PlayerPrefs whose values are kept encrypted
// (AES, with a key made from the secret key).
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SecuredPlayerPrefs
{
    static byte[] key = SHA256.HashData(new byte[0]);

    public static void SetSecretKey(string secretKey)
    {
        key = SHA256.HashData(Encoding.UTF8.GetBytes(secretKey));
    }

    public static bool HasKey(string name) { return PlayerPrefs.HasKey(name); }
    public static void Save() { PlayerPrefs.Save(); }

    public static void SetString(string name, string value)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
            byte[] stored = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(stored, 0);
            cipher.CopyTo(stored, aes.IV.Length);
            PlayerPrefs.SetString(name, Convert.ToBase64String(stored));
        }
    }

    public static string GetString(string name, string defaultValue)
    {
        if (!PlayerPrefs.HasKey(name))
            return defaultValue;
        try
        {
            byte[] stored = Convert.FromBase64String(PlayerPrefs.GetString(name));
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                byte[] iv = new byte[16];
                Array.Copy(stored, iv, 16);
                return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(stored, 16, stored.Length - 16), iv));
            }
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    public static void SetBool(string name, bool value) { SetString(name, value ? "1" : "0"); }
    public static bool GetBool(string name, bool defaultValue) { return GetString(name, defaultValue ? "1" : "0") == "1"; }
}
