using System.Collections.Generic;
using UnityEngine;

public class ShelfesController : MonoBehaviour
{
    /*=====Variables==========*/
    public EnumsOfGame.TypeProduct type;
    public List<ShelfObject> pointsInShelf;

    public int GetCountShelfPoints { get { return pointsInShelf.Count; } }
    public EnumsOfGame.TypeProduct Get_Type { get { return type; } }

    /*=====Methods==========*/
    public void Fill(List<int> listNum)
    {
        // listNum must have at least as many entries as there are points. GetListSpecialNumber
        // gives 6.
        for (int i = 0; i < pointsInShelf.Count; i++)
        {
            pointsInShelf[i].Init(listNum[i],
                MeatAndCheeseDepartmentController.Instance.GetSpriteByIdForShelf(listNum[i], type),type);
        }
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
