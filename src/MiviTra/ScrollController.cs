/*
 * At Start, fills its own transform with 15 copies of a prefab and labels them "item:0" to
 * "item:14".
 */
using UnityEngine;

namespace MiviTra
{
    public class ScrollController : MonoBehaviour
    {
        [SerializeField]
        private RectTransform prefab;
        // Use this for initialization
        void Start()
        {
            for (var i = 0; i < 15; i++)
            {
                RectTransform itemTransform = Instantiate(this.prefab);
                itemTransform.SetParent(this.transform, false);
                // Takes the first Text found on the item or its children, so the prefab needs at
                // least one.
                UnityEngine.UI.Text text = itemTransform.GetComponentInChildren<UnityEngine.UI.Text>();
                text.text = "item:" + i.ToString();
            }
        }
    }
}
