using UnityEngine;

/// <summary>
/// Упаковка (которая сбоку) кассового аппарата
/// </summary>
public class PaperBag : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
