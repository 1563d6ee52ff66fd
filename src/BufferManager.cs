/*
 * Holds one loosely typed value per enum key in a shared static dictionary, so any caller can
 * store with SetVar and read back with GetVar.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BufferManager
{
    #region Var Getter & Setter
    public enum Vars
    {
        Scores,
        HighScore,
        PreviousScene,
        GeorgeIsActive,
        Present,
        GameMode
    }
    private static Dictionary<Vars, object> buffer = new Dictionary<Vars, object>();

    /// <summary>
    /// Returns null for a key never set, and callers must cast the object back themselves.
    /// </summary>
    public static object GetVar(Vars key)
    {
        if (buffer.ContainsKey(key))
        {
            return buffer[key];
        }
        return null;
    }

    /// <summary>
    /// Replaces any earlier value for the key, so each key holds one entry.
    /// </summary>
    public static void SetVar(Vars key, object value)
    {
        if (buffer.ContainsKey(key))
        {
            buffer[key] = value;
        }
        else
        {
            buffer.Add(key, value);
        }
    }
    #endregion 
}
