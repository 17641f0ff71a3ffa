/*
 * Static helpers that turn space-separated number text from config into Vector3 values, Vector3
 * arrays and int arrays, with floats read in a '.'-decimal format.
 */
using System;
using UnityEngine;
using System.Globalization;

public class ConfigInterpreter : MonoBehaviour
{
    /// <summary>
    /// Read from ConfigManager when this class is first initialized; ConfigManager's constructor is
    /// what assigns that format.
    /// </summary>
    private static NumberFormatInfo nfi = ConfigManager.getNFI();

    public static Vector3 getVec3(string vecstring)
    {
        string[] stringvec = vecstring.Split(' ');
        Vector3 vec = new Vector3(0, 0, 0);
        vec.x = Single.Parse(stringvec[0], nfi);
        vec.y = Single.Parse(stringvec[1], nfi);
        vec.z = Single.Parse(stringvec[2], nfi);
        return vec;
    }

    public static Vector3[] getManyVec3s(string vecstring)
    {
        if(vecstring.Equals(String.Empty)){
            return null;
        }
        // Drops the last character, a trailing separator, before splitting, so "1 2 3,4 5 6,"
        // yields two vectors.
        string[] manyvecs = vecstring.Substring(0, vecstring.Length - 1).Split(',');
        Vector3[] vectors = new Vector3[manyvecs.Length];
        for (int i = 0; i < vectors.Length; i++)
        {
            vectors[i] = getVec3(manyvecs[i]);
        }
        return vectors;
    }

    public static int[] getInts(string ints) {
        string[] intstrings = ints.Split(' ');
        int[] i = new int[intstrings.Length];
        for (int j = 0; j < i.Length; j++)
        {
            i[j] = int.Parse(intstrings[j]);
        }
        return i;
    }
}
