/*
 * Shows the icon of the current language on this Image and swaps it whenever Languages raises
 * OnLangChange. Sprites in lang_array are matched to languages by name: ParseIcons maps each
 * language to the index of its sprite, and SetSprite and GetLangSprite look sprites up through
 * that map. The SpawnAllToggles context command uses the same map to rebuild one language toggle
 * per mapped sprite under toggles_parrent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenveFen
{
    [RequireComponent(typeof(Image))]
    public class LangButton : MonoBehaviour
    {
        public Sprite[] lang_array;
        private Image img;

        /// <summary>
        /// Language to index in lang_array, filled by ParseIcons.
        /// </summary>
        private System.Collections.Generic.Dictionary<Languages.Language, int> lang_icons;

        public Transform toggles_parrent;
        public GameObject toggle_prefab;

        [ContextMenu("SpawnAllToggles")]
        private void SpawnToggles()
        {
            if (toggles_parrent != null && toggle_prefab != null)
            {
                if (lang_icons == null)
                    ParseIcons();

                // Children are removed back to front, so indices stay valid while destroying.
                // DestroyImmediate removes them at once, which also works in edit mode, where the
                // context menu runs.
                for (int i = toggles_parrent.childCount - 1; i >= 0; --i)
                {
                    GameObject.DestroyImmediate(toggles_parrent.GetChild(i).gameObject);
                }

                ToggleGroup tg = toggles_parrent.GetComponent<ToggleGroup>();

                foreach (System.Collections.Generic.KeyValuePair<Languages.Language, int> kvp in lang_icons)
                {
                    // Each toggle gets the language as its name, that language's sprite on its
                    // target graphic, the language on its LangToggle, and the parent's ToggleGroup
                    // when present.
                    GameObject inst = Instantiate(toggle_prefab);
                    inst.name = kvp.Key.ToString();
                    inst.transform.SetParent(toggles_parrent);
                    inst.transform.localScale = Vector3.one;
                    Toggle tgl = inst.GetComponent<Toggle>();

                    if (tgl != null)
                    {
                        Image tgl_img = tgl.targetGraphic as Image;
                        if (tgl_img != null)
                        {
                            tgl_img.sprite = GetLangSprite(kvp.Key);
                        }

                        LangToggle ltgl = inst.GetComponent<LangToggle>();
                        if (ltgl != null)
                        {
                            ltgl.lang = kvp.Key;
                        }

                        if (tg != null)
                        {
                            tgl.group = tg;
                        }
                    }
                }
            }
        }

        void Awake()
        {
            img = GetComponent<Image>();
            ParseIcons();
        }

        void ParseIcons()
        {
            lang_icons = new System.Collections.Generic.Dictionary<Languages.Language, int>();

            for (int i = 0; i < lang_array.Length; i++)
            {
                if (lang_array[i] != null)
                {
                    // Each sprite name must match a Language member exactly, since Enum.Parse
                    // throws on any other name. A sprite for a language already mapped is logged
                    // and skipped, so the first keeps its slot.
                    Languages.Language lang = (Languages.Language)System.Enum.Parse(typeof(Languages.Language), lang_array[i].name);
                    if (!lang_icons.ContainsKey(lang))
                    {
                        lang_icons.Add(lang, i);
                    }
                    else
                    {
                        Debug.Log("Key duplicate " + lang.ToString() + " icon name : " + lang_array[i].name);
                    }
                }
            }
        }

        private void OnEnable()
        {
            Languages.Language lang = Languages.GetLanguage();
            // Sets the icon right away, then follows later changes until disabled.
            SetSprite(lang);

            Languages.OnLangChange += SetSprite;
        }

        private void OnDisable()
        {
            Languages.OnLangChange -= SetSprite;
        }

        private void SetSprite(Languages.Language lang)
        {
            // A language with no sprite leaves the current icon unchanged.
            if (lang_icons.ContainsKey(lang))
            {
                img.sprite = GetLangSprite(lang);
            }
        }

        Sprite GetLangSprite(Languages.Language lang)
        {
            Sprite sprite = null;
            if (lang_icons.ContainsKey(lang))
            {
                sprite = lang_array[lang_icons[lang]];
            }
            // A language without a mapping is logged, and null is returned.
            if (sprite == null)
            {
                Debug.Log("No lang icon for " + lang);
            }

            return sprite;
        }
    }
}
