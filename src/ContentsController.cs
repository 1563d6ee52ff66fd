/*
 * Fills catalogue pages with random product sprites of each page's product type, flags one random
 * object per page as discounted, and keeps a tally of selected discounted goods. Start hides the
 * panel and close button, then calls InitContent. PageObject selections call ClickOfPageObject
 * with +1 or -1, and the close-book button shows only while the tally is at least 3. The panel
 * follows HomePlaygroundController's static open and close book events, subscribed in OnEnable and
 * removed in OnDisable.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FenveFen;
using OBTAVEL_Tutorials;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ContentsController : MonoBehaviour
{

    public Color32 colorSelectObject;

    [System.Serializable]
    public struct StructPage
    {
        public EnumsOfGame.TypeProduct type;
        public List<PageObject> pageObjects;
    }

    /// <summary>
    /// Each entry is one page; its index is passed to PageObject.Init as the page number, and page
    /// 0 gets extra handling.
    /// </summary>
    public List<StructPage> pageObjects;
    public GameObject btnCloseBook;
    private int countSelectedProducts;
    private int _countDiscountGoods;
    public Text countTxt;
    public GameObject panel;
    public Book bookController;

    public void ContentsActivate()
    {
        for (int i = 0; i < pageObjects.Count; i++)
        {
            for (int j = 0; j < pageObjects[i].pageObjects.Count; j++)
            {
                pageObjects[i].pageObjects[j].Active();
            }
        }
    }

    private void InitContent()
    {
        // numTmp[i] is read for every object on a page, so no page may hold more objects than this
        // count.
        int countObjectsToPage = 6; 
        int discountCountTmp = 0;
        List<int> numTmp = new List<int>();
        List<Sprite> sprites = new List<Sprite>();
        for (int j = 0; j < pageObjects.Count; j++)
        {
            sprites = ProductsController.Instance.GetSpritesByType(pageObjects[j].type);
            numTmp = FenveFen.Utils.GetRandomNumbersList(countObjectsToPage, sprites.Count);
            // The int overload of Random.Range excludes the upper bound, so with 4 objects the
            // discounted slot is 0, 1, 2 or 3.
            discountCountTmp = Random.Range(0, pageObjects[j].pageObjects.Count);
            for (int i = 0; i < pageObjects[j].pageObjects.Count; i++)
            {
                if (discountCountTmp == i)
                {
                    pageObjects[j].pageObjects[i].Init(this, sprites[numTmp[i]], true, pageObjects[j].type,  j, bookController);
                    // Only the discounted object on the first page is registered with
                    // HomePlaygroundController.
                    if (j == 0)
                    {
                        HomePlaygroundController.Instance.AddObjectInBook(pageObjects[j].pageObjects[i].transform);
                    }
                }
                else
                {
                    pageObjects[j].pageObjects[i].Init(this, sprites[numTmp[i]], false, pageObjects[j].type,  j, bookController);
                }
                
            }
        }
        
    }

    /// <summary>
    /// Every page whose type matches is affected, so several pages of the same type are locked or
    /// unlocked together.
    /// </summary>
    public void BlockObjectsByType(EnumsOfGame.TypeProduct type, bool block)
    {
        for (int i = 0; i < pageObjects.Count; i++)
        {
            if (pageObjects[i].type == type)
            {
                for (int j = 0; j < pageObjects[i].pageObjects.Count; j++)
                {
                    pageObjects[i].pageObjects[j].Block = block;
                }
            }
        }


    }

    /// <summary>
    /// Only positive changes pulse the text: scale to 0.5 and back, two 0.5 s yoyo loops. Going
    /// from 2 to 3 shows the close button, and dropping from 3 to 2 hides it again.
    /// </summary>
    public void ClickOfPageObject(int num)
    {
        if (num > 0)
        {
            countTxt.transform.DOScale(Vector2.one * 0.5f, 0.5f).SetLoops(2, LoopType.Yoyo);
        }
        
        countSelectedProducts += num;
        countTxt.text = "x  " + countSelectedProducts;
        if (countSelectedProducts >= 3)
        {
            btnCloseBook.SetActive(true);
        }
        else
        {
            btnCloseBook.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        panel.SetActive(false);
        countSelectedProducts = 0;
        btnCloseBook.SetActive(false);
        // Runs after the tally reset, so pages are filled once per Start.
        InitContent();
    }

    public void OpenBook()
    {
        panel.SetActive(true);
    }

    void CloseBook()
    {
        panel.SetActive(false);
    }

    public void OnEnable()
    {
        // Static events hold their handlers, so removing them in OnDisable stops a disabled
        // controller from reacting.
        HomePlaygroundController.On_OpenBook += OpenBook;
        HomePlaygroundController.On_CloseBook += CloseBook;
    }

    public void OnDisable()
    {
        HomePlaygroundController.On_OpenBook -= OpenBook;
        HomePlaygroundController.On_CloseBook -= CloseBook;
    }
    // Update is called once per frame
    void Update()
    {

    }


}
