/*
 * Stores bool, int, float, string and Vector3 values as single PlayerPrefs strings by joining
 * array elements with a separator and splitting them again on read. Setters refuse empty arrays
 * and return false when PlayerPrefs.SetString throws. Getters return an empty array for a missing
 * key, and the overloads with defaults build a filled array instead. Numeric and bool arrays use
 * '|', and strings use '\n' unless a separator is given. SetVector3 goes through SetFloatArray, so
 * a Vector3 key reads back as a three-element float array.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// - function: bool && int && float array
/// </summary>
public static class PlayerPrefsX
{
    public static bool SetVector3(string key, Vector3 vector)
    {
        return SetFloatArray(key, new float[3]
        {
            vector.x,
            vector.y,
            vector.z
        });
    }

    public static Vector3 GetVector3(string key)
    {
        var floatArray = GetFloatArray(key);
        // A missing key gives an empty array and so Vector3.zero; a key holding "1|2|3|4" gives
        // (1,2,3), and the extra value is ignored.
        if (floatArray.Length < 3) return Vector3.zero;
        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }

    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // Nothing is written for an empty array, so any value already under the key stays.
        if (boolArray.Length == 0)
        {
            return false;
        }
        var stringBuilder = new StringBuilder();
        // Every element but the last gets a trailing '|', so {true,false} becomes "True|False"
        // with no separator at the end.
        for (var i = 0; i < boolArray.Length - 1; i++)
        {
            stringBuilder.Append(boolArray[i]).Append("|");
        }
        stringBuilder.Append(boolArray[boolArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Split yields one entry per stored element, and Convert.ToBoolean accepts the
            // "True"/"False" text that SetBoolArray writes, in any letter case.
            var array = PlayerPrefs.GetString(key).Split('|');
            var array2 = new bool[array.Length];
            for (var i = 0; i < array.Length; i++)
            {
                array2[i] = Convert.ToBoolean(array[i]);
            }
            return array2;
        }
        return new bool[0];
    }

    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        // When the key exists, the stored array is returned at its own length; defaultValue and
        // defaultSize apply only when the key is missing.
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }
        var array = new bool[defaultSize];
        for (var i = 0; i < defaultSize; i++)
        {
            array[i] = defaultValue;
        }
        return array;
    }

    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0)
        {
            return false;
        }
        var stringBuilder = new StringBuilder();
        for (var i = 0; i < intArray.Length - 1; i++)
        {
            stringBuilder.Append(intArray[i]).Append("|");
        }
        stringBuilder.Append(intArray[intArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            var array = PlayerPrefs.GetString(key).Split('|');
            var array2 = new int[array.Length];
            for (var i = 0; i < array.Length; i++)
            {
                array2[i] = Convert.ToInt32(array[i]);
            }
            return array2;
        }
        return new int[0];
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }
        var array = new int[defaultSize];
        for (var i = 0; i < defaultSize; i++)
        {
            array[i] = defaultValue;
        }
        return array;
    }

    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0)
        {
            return false;
        }
        var stringBuilder = new StringBuilder();
        for (var i = 0; i < floatArray.Length - 1; i++)
        {
            // Floats are written in the current culture's number format, the same format
            // Convert.ToSingle reads with in GetFloatArray.
            stringBuilder.Append(floatArray[i]).Append("|");
        }
        stringBuilder.Append(floatArray[floatArray.Length - 1]);
        try
        {
            PlayerPrefs.SetString(key, stringBuilder.ToString());
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            var array = PlayerPrefs.GetString(key).Split('|');
            var array2 = new float[array.Length];
            for (var i = 0; i < array.Length; i++)
            {
                array2[i] = Convert.ToSingle(array[i]);
            }
            return array2;
        }
        return new float[0];
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }
        var array = new float[defaultSize];
        for (var i = 0; i < defaultSize; i++)
        {
            array[i] = defaultValue;
        }
        return array;
    }

    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0)
        {
            return false;
        }
        try
        {
            // Elements are joined with the given separator, so an element that itself contains it
            // comes back as more elements; {"a","b"} with ',' stores "a,b".
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Newline is the default separator, matching the getters that take no separator argument.
        if (!SetStringArray(key, '\n', stringArray))
        {
            return false;
        }
        return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Reading with a different separator than the one used to store returns the text
            // unsplit: "a,b" read with '\n' gives the single element "a,b".
            return PlayerPrefs.GetString(key).Split(separator);
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split('\n');
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key).Split(separator);
        }
        var array = new string[defaultSize];
        for (var i = 0; i < defaultSize; i++)
        {
            array[i] = defaultValue;
        }
        return array;
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        // Same as the overload above, with '\n' as the separator.
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }
}
