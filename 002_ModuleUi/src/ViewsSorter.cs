/*
 * Keeps one shared list of shown views, newest first, and restacks every view in it whenever one
 * is shown or hidden. SortViews gives each view a sorting order and Z position from its index,
 * then has it apply them.
 */
using System.Collections.Generic;

namespace Module.Ui
{
    public static class ViewsSorter
    {
        public const float OffsetZ = 10f;
        public const int OrderOffset = 10;
        const int OffsetZDirection = -1;

        static List<ISortableView> views = new List<ISortableView>();

        public static void OnViewShowed(ISortableView view)
        {
            // Removing first keeps a re-shown view from being listed twice before it moves to the
            // front.
            views.Remove(view);
            views.Insert(0, view);

            SortViews();
        }

        public static void OnViewHided(ISortableView view)
        {
            views.Remove(view);

            SortViews();
        }

        public static void SortViews()
        {
            // A destroyed Unity object only compares equal to null through UnityEngine.Object's
            // overloaded ==, hence the cast before the check.
            views.RemoveAll(view => view is UnityEngine.Object unityObject ? unityObject == null : view == null);
            for (int itemIndex = 0; itemIndex < views.Count; itemIndex++)
            {
                views[itemIndex].SortingOrder = GetSortingOrder(itemIndex);
                views[itemIndex].PositionZ = GetPositionZ(itemIndex);
                views[itemIndex].ApplySortableSettings();
            }
        }

        static float GetPositionZ(int index)
        {
            // Each newer view sits a step nearer the camera, e.g. index 0 of three gives -20.
            return (views.Count - 1 - index) * OffsetZ * OffsetZDirection;
        }

        static int GetSortingOrder(int itemIndex)
        {
            // The newest view (index 0) draws on top; the oldest gets order 1.
            return views.Count - itemIndex;
        }
    }
}
