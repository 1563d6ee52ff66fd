using UnityEngine;


namespace FenveFen
{
    public static class RectTransformUtils
    {
        /// <summary>
        /// Moves the pivot of a RectTransform without moving the UI element
        /// </summary>
        /// <param name="rt">The RectTransform to move the pivot on.</param>
        public static void CenterPivot(this RectTransform rt)
        {
            var pivotOld = rt.pivot;
            var pivotNew = Vector2.one * 0.5f;
            rt.pivot = pivotNew;
            var deltaPivot = pivotNew - pivotOld;
            rt.anchoredPosition += MultiplyV2(deltaPivot, rt.sizeDelta, rt.localScale);
        }

        public static Vector2 MultiplyV2(params Vector2[] items)
        {
            // Starts from (1,1), so an empty or null argument list returns Vector2.one.
            Vector2 res = Vector2.one;
            if (items != null)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    res.x *= items[i].x;
                    res.y *= items[i].y;
                }
            }
            return res;
        }
    }
}
