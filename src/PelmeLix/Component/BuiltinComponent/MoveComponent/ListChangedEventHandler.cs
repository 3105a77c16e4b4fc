/*
 * Declares a list-change callback that reports the sender, Add or Remove, and the item.
 */
namespace PelmeLix
{
    public delegate void ListChangedEventHandler<in T>(object sender, ListChangeType type, T obj);
    public enum ListChangeType
    {
        Add,Remove
    }
}
