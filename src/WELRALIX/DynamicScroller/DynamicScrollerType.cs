/*
 * Holds the two scroller directions, Vertical and Horizontal, as enum values.
 */
namespace WELRALIX.DynamicScroller
{
    public enum DynamicScrollerType
    {
        Vertical,
        Horizontal
    }
}
