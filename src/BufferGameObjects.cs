/*
 * Keeps one scene-persistent singleton that stores inactive copies of GameObjects under an enum
 * key. An object can be carried into a later scene this way and fetched with GetObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class BufferGameObjects : MonoBehaviour {

    public enum SaveObjects
    {
        trolley
    }

    public static BufferGameObjects Instance;

    private Dictionary<SaveObjects, GameObject> buffer = new Dictionary<SaveObjects, GameObject>();

    /// <summary>
    /// Only the first instance survives and stays Instance; later ones destroy themselves.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// A null source is ignored. Any existing copy for the key is destroyed first, so each key
    /// holds at most one copy, parented under this persistent object and deactivated.
    /// </summary>
    public void SaveObject(SaveObjects key, GameObject in_object)
    {
      if(in_object != null)
        {
            if (buffer.ContainsKey(key))
            {
                Destroy(buffer[key]);
                buffer.Remove(key);
            }
            
            GameObject buf = Instantiate(in_object, transform) as GameObject;
            buf.SetActive(false);
            buffer.Add(key, buf); 
        }
    }

    /// <summary>
    /// Returns the stored inactive copy itself, not a new clone, or null when nothing was saved
    /// under the key.
    /// </summary>
    public GameObject GetObject(SaveObjects key)
    {
        if (buffer.ContainsKey(key))
        {
            return buffer[key];
        }

        return null;
    }
}
