using System;
using System.Text;

/// <summary>
/// A light reversible encoding for values kept in PlayerPrefs: each UTF-8 byte is XORed with a
/// repeating key and the result written as Base64.
/// </summary>
public static class EncryptString
{
    private static string key = "archer";

    public static string SimpleEncrypt(string text)
    {
        return Convert.ToBase64String(xor(Encoding.UTF8.GetBytes(text)));
    }

    /// <summary>
    /// Text that is not Base64, such as a missing value read as "", gives "".
    /// </summary>
    public static string SimpleDecrypt(string text)
    {
        byte[] bytes;
        try
        {
            bytes = Convert.FromBase64String(text);
        }
        catch (FormatException)
        {
            return string.Empty;
        }
        return Encoding.UTF8.GetString(xor(bytes));
    }

    private static byte[] xor(byte[] bytes)
    {
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] ^= (byte)key[i % key.Length];
        }
        return bytes;
    }

    public static long parseLong(string text)
    {
        long number;
        return long.TryParse(text, out number) ? number : 0;
    }

    public static int parseInteger(string text)
    {
        int number;
        return int.TryParse(text, out number) ? number : 0;
    }
}
