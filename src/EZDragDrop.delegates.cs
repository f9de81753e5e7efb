/// <summary>
/// Drag-and-drop lifecycle events and the callback that receives their parameters.
/// </summary>
public enum EZDragDropEvent
{
	Begin,
	Update,
	DragEnter,
	DragExit,
	Cancelled,
	CancelDone,
	Dropped
}

public delegate void EZDragDropDelegate( EZDragDropParams parms );
