/*
 * Declares an enum in UnityEngine.AI with values All, Volume and Children.
 */
namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All,
        Volume,
        Children,
    }
}
