/// <summary>
/// Lets a type serve as a node in a doubly linked list.
/// </summary>
public interface IEZLinkedListItem<T>
{
	T prev { get; set; }
	T next { get; set; }
}
