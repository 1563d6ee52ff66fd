/*
 * Component whose only method, LevelSave, has an empty body, so calling it has no effect.
 */
using FenveFen;
using UnityEngine;



public class JsonDateShelves : MonoBehaviour {

    public void LevelSave()
    {
        
    }
}
