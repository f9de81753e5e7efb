// Stand-in for the GUI kit's own types that the game's interfaces and delegates name: empty
// declarations, since the game calls none of their members.
public struct POINTER_INFO { }

public interface IKeyFocusable { }

public interface IUIObject { }

public interface IEZDragDrop { }

public struct EZDragDropParams { }

public class SpriteRoot
{
	public enum ANCHOR_METHOD { }
}

public class TextureAnim { }

public class CSpriteFrame { }
