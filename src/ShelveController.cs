/*
 * Fills a shelf with goods. On Awake the shelf gathers the children of placeholderGroup as slots
 * and, if autoLocate is set, spawns one good from goodPrefab for each slot, using the playground's
 * prefab when none is assigned. A caller can pass names of compulsory goods, and the utility
 * helper picks which slot indices receive them. Every other slot gets an empty name plus the
 * randomly flag. Start records the shelf type and the sprite names in a ShelvesData value.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ShelveController : MonoBehaviour
{
    public struct ShelvesData
    {
        public string type;
        public string[] nameObjects;
    }
    public List<Sprite> goodsSpritesList;
    public List<Sprite> goodsHeapsSpritesList;

    public List<GoodController> goodsOnShelve;
    public GameObject placeholderGroup;
    private List<GameObject> goodsPlaceHoldersList = new List<GameObject>();
    public PlaygroundController.ShelveTypes type;
    public SpriteRenderer spriteRederer;
    private ShelvesData shelves;
    public GameObject goodPrefab;
    public bool autoLocate;

    public void Start()
    {
        shelves.type = type.ToString();
        shelves.nameObjects = new string[goodsSpritesList.Count];
        for (int i = 0; i < goodsSpritesList.Count; i++)
            shelves.nameObjects[i] = goodsSpritesList[i].name;
        SaveToJson();        
    }

    public void SaveToJson()
    {
    }

    private void Awake()
    {
        foreach (Transform placeholder in placeholderGroup.transform)
            goodsPlaceHoldersList.Add(placeholder.gameObject);

        // The prefab has to be resolved at this point because locateGoods, called just below,
        // instantiates it.
        if (goodPrefab == null) goodPrefab = PlaygroundController.Instance.goodPrefab;

        if (autoLocate)
            locateGoods();
    }

    public void locateGoods(List<string> nameCompulsoryGoods = null, bool randomly=false)
    {
        int randomHeap = UnityEngine.Random.Range(0, (goodsPlaceHoldersList.Count - 1));
        List<int> mins = new List<int>();
		if (nameCompulsoryGoods != null)
        {
			mins = FenveFen.Utils.GetRandomNumbersList(nameCompulsoryGoods.Count, goodsPlaceHoldersList.Count);
		}
        int j = 0;
        for (int i = 0; i < goodsPlaceHoldersList.Count; i++)
        {
            GameObject prefab = Instantiate(goodPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation) as GameObject;
            GoodController controller = prefab.GetComponent<GoodController>();
            goodsOnShelve.Add(controller);
            controller.transform.parent = goodsPlaceHoldersList[i].transform;
            controller.parentShelve = this;
            // mins holds the slot indices chosen for compulsory goods, and j walks
            // nameCompulsoryGoods in list order as i increases. For example, mins {3, 1} with
            // names A and B puts A at slot 1 and B at slot 3.
            if (mins.Contains(i))
            {
                controller.Init(nameCompulsoryGoods[j], false);
                j++;
            }
            else
                controller.Init(string.Empty, randomly);
            if (controller.isHeap)
                controller.isShelvePiece = true;
            // The good sits at its placeholder's origin with a local z offset of -1.
            controller.transform.localPosition = new Vector3(0, 0, -1f);
            // Naming the object after its sprite matters because TrolleyController compares goods
            // by name, both against task goods and against goods already in the cart.
            controller.name = controller.spriteRenderer.sprite.name.ToString();
            controller.adjustColliderSize();
        }
    }
}
