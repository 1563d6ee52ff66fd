using UnityEngine;
/*
 * Полка, на которой будет находиться товар
 */
public class Shelve : MonoBehaviour
{
    
}
