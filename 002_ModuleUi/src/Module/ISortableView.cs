/*
 * Lets ViewsSorter set a view's order and Z, then apply them.
 */
namespace Module
{
    public interface ISortableView
    {
        int SortingOrder { get; set; }

        float PositionZ { get; set; }

        void ApplySortableSettings();
    }
}
