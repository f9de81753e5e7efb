/// <summary>
/// Delegate signatures for loading assets, converting between paths and GUIDs, callbacks given a
/// float delta time, and value-changed notifications.
/// </summary>
public delegate UnityEngine.Object AssetLoaderDelegate(string path, System.Type type);
public delegate string GUIDFromPathDelegate(string path);
public delegate string GetAssetPathDelegate(UnityEngine.Object asset);
public delegate string PathFromGUIDDelegate(string guid);
public delegate void FunctionFSM(float deltaTime);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate UnityEngine.Object LoadAssetDelegate(string path, System.Type type);
