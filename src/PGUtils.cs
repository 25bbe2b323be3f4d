/*
 * Static helpers shared across the game: reversible text packing (Base64 plus a letter rotation),
 * password-based DES encryption of strings, list joining, random strings from a character set, MD5
 * hex digests of strings and files, and small Unity helpers for event triggers, random vectors and
 * sprites. The methods work independently of each other. The random-string helpers all funnel into
 * GetRandomWithCharSet, and the joiners build their output by string concatenation.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Security.Cryptography;
using System.IO;
using System.Linq;

public static class PGUtils
{
    public static string UnPack(string s)
    {

        // UnPack reverses Pack's steps in the opposite order: it rotates letters back first, since
        // the rotation is its own inverse, and then decodes the Base64.
        s = rot(s);

        return base64_decode(s);
    }

    public static string Pack(string s)
    {
        s = base64_encode(s);

        return rot(s);
    }

    public static string rot(string input)
    {
        StringBuilder sb = new StringBuilder();

        Regex letter = new Regex("[A-Za-z]");

        char c;
        foreach (char ch in input)
        {
            c = ch;
            if (letter.IsMatch(c.ToString()))
            {
                // Rotates each ASCII letter by 13 and keeps its case, with bit 32 holding the
                // case. 'A' (65) gives (65-52)%26=13, plus 0 plus 'A', which is 'N'. 'a' (97)
                // masks to 65 and gives 13+32+65, which is 'n'. 'N' (78) gives 26%26=0, back to
                // 'A'. Digits, '+', '/' and '=' pass through unchanged.
                int offset = ((c & ~32) - 52) % 26 + (c & 32) + 'A';
                sb.Append((char)offset);
            }
            else
            {
                sb.Append(ch);
            }
        }

        return sb.ToString();
    }

    public static string base64_decode(string s)
    {
        byte[] utf8 = Convert.FromBase64String(s);
        return System.Text.Encoding.UTF8.GetString(utf8);
    }

    public static string base64_encode(string s)
    {
        byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(s);
        return Convert.ToBase64String(utf8);
    }

    public static string DES_Encrypt(string data, string pass)
    {
        if (string.IsNullOrEmpty(data) || string.IsNullOrEmpty(pass))
        {
            return string.Empty;
        }
        DESCryptoServiceProvider algorithm = new DESCryptoServiceProvider();
        // A fresh random IV on each call means the same text and password encrypt differently each
        // time.
        algorithm.GenerateIV();
        // The IV doubles as the PBKDF2 salt with 1000 iterations, and 8 derived bytes form the DES
        // key; DES_Decrypt repeats exactly this derivation.
        var key = new Rfc2898DeriveBytes(pass, algorithm.IV, 1000);

        byte[] bytes = key.GetBytes(8);

        using (var outputStream = new MemoryStream())
        {
            using (var cryptoStream = new CryptoStream(outputStream, algorithm.CreateEncryptor(bytes, algorithm.IV), CryptoStreamMode.Write))
            {
                // The raw IV is written to the underlying stream ahead of any ciphertext. The
                // Base64 output is therefore the 8 IV bytes followed by the encrypted data, which
                // is the layout DES_Decrypt reads back.
                outputStream.Write(algorithm.IV, 0, algorithm.IV.Length);
                byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(data);
                cryptoStream.Write(dataBytes, 0, dataBytes.Length);
                // Pads and writes the final block; without this step ToArray would miss the last
                // ciphertext bytes.
                cryptoStream.FlushFinalBlock();
                return Convert.ToBase64String(outputStream.ToArray());
            }
        }
    }

    public static string DES_Decrypt(string data, string pass)
    {
        if (string.IsNullOrEmpty(data) || string.IsNullOrEmpty(pass))
        {
            return string.Empty;
        }
        // Convert Base64 String to byte array
        var des = new DESCryptoServiceProvider();

        byte[] dataBytes = Convert.FromBase64String(data);

        using (var dataStream = new MemoryStream(dataBytes))
        {
            // Get the initialization vector from the encrypted stream  
            byte[] iv = new byte[8];
            // The first 8 bytes are the IV that DES_Encrypt prepended; the crypto stream then
            // decrypts only the bytes after them.
            dataStream.Read(iv, 0, iv.Length);
            var key = new Rfc2898DeriveBytes(pass, iv, 1000);

            byte[] bytes = key.GetBytes(8);

            using (var cryptoStream = new CryptoStream(dataStream, des.CreateDecryptor(bytes, iv), CryptoStreamMode.Read))
            {
                using (var reader = new StreamReader(cryptoStream))
                {
                    string response = reader.ReadToEnd();
                    return response;
                }
            }
        }
    }


    /// <summary>
    /// For example, [1, 2, 3] gives "1;2;3" and an empty list gives an empty string. Elements are
    /// rendered through string concatenation, so null elements add nothing.
    /// </summary>
    public static string ToSemiColonString<T>(this IList<T> thisList)
    {
        string result = string.Empty;

        for (int i = 0; i < thisList.Count; i++)
        {
            result += thisList[i];

            if (i < thisList.Count - 1)
            {
                result += ";";
            }
        }
        return result;
    }

    public static string ToCommaString<T>(this IList<T> thisList)
    {
        string result = string.Empty;

        for (int i = 0; i < thisList.Count; i++)
        {
            result += thisList[i];

            if (i < thisList.Count - 1)
            {
                result += ",";
            }
        }
        return result;
    }

    /// <summary>
    /// Uses the same loop without a separator, so ["a", "b"] gives "ab".
    /// </summary>
    public static string ToStr<T>(this IList<T> thisList)
    {
        string result = string.Empty;

        for (int i = 0; i < thisList.Count; i++)
        {
            result += thisList[i];
        }
        return result;
    }

    /// <summary>
    /// cnt 10
    /// </summary>
    /// <param name="cnt"> random character count</param>
    /// <returns></returns>
    public static string GetRandomAllAlphaNumerics(int cnt = 10)
    {
        return GetRandomWithCharSet(cnt, "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789");
    }

    public static string GetRandomAlpha(bool TROnly = false)
    {
        if (TROnly)
        {
            // Draws one letter from a set of Turkish capitals that includes Ç, Ğ, İ, Ö, Ş and Ü
            // and leaves out Q, W and X.
            return GetRandomWithCharSet(1, "ABCÇDEFGĞHİJKLMNOÖPRSŞTUÜVYZ");
        }
        return GetRandomWithCharSet(1, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
    }

    public static string GetRandomHexNumber(int cnt = 10)
    {
        return GetRandomWithCharSet(cnt, "ABCDEF0123456789");
    }

    public static string GetRandomNumber(int cnt = 10)
    {
        return GetRandomWithCharSet(cnt, "0123456789");
    }

    // One generator for every call: generators made together from the clock give the same numbers.
    static System.Random rnd = new System.Random();

    /// <summary>
    /// Draws cnt characters uniformly from charset, and a cnt of zero or less returns an empty
    /// string. An empty charset with a positive cnt throws, because Next(0) returns 0 and indexes
    /// past the end.
    /// </summary>
    public static string GetRandomWithCharSet(int cnt, string charset)
    {
        string result = string.Empty;
        for (int i = 0; i < cnt; ++i)
            result += charset[rnd.Next(charset.Length)];
        return result;
    }

    /// <summary>
    /// Wraps action in a new TriggerEvent entry for triggerType and appends it, creating the
    /// triggers list if it is absent. Calling this twice adds two entries, so the action then runs
    /// twice per event.
    /// </summary>
    public static void AddEventTrigger(EventTrigger eventTrigger, UnityEngine.Events.UnityAction<BaseEventData> action, EventTriggerType triggerType)
    {
        EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();

        trigger.AddListener((eventData) =>
        {
            action(eventData);
        }
        );

        EventTrigger.Entry entry = new EventTrigger.Entry
        {
            callback = trigger,
            eventID = triggerType
        };

        if (eventTrigger.triggers == null)
        {
            eventTrigger.triggers = new List<EventTrigger.Entry>();
        }

        eventTrigger.triggers.Add(entry);
    }

    /// <summary>
    /// Md5 String Döner
    /// </summary>
    /// <param name="strToEncrypt">Sting</param>
    /// <returns>String</returns>
    public static string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        string hashString = "";
        for (int i = 0; i < hashBytes.Length; i++)
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        return hashString.PadLeft(32, '0');

    }

    public static string MD5CheckSum(string fName)
    {
        using (var md5 = MD5.Create())
        {
            // File.OpenRead throws if the file is missing or unreadable, and the hash is computed
            // over the streamed file contents.
            using (var stream = File.OpenRead(fName))
            {
                byte[] hash = md5.ComputeHash(stream);
                string result = string.Empty;
                hash.PGEach((b) =>
                {
                    result += Convert.ToString(b, 16).PadLeft(2, '0');
                });

                return result.PadLeft(32, '0');
            }
        }
    }

    public static Vector3 RandomV3(Vector3 min, Vector3 max)
    {
        // Each axis is drawn independently between the matching min and max components.
        return new Vector3(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y), UnityEngine.Random.Range(min.z, max.z));
    }

    public static Sprite MakeSprite(Texture2D tex)
    {
        // Covers the whole texture, pivots at its centre and maps 100 texture pixels to one world
        // unit.
        return Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
    }
}
