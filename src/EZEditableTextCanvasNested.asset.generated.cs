public delegate UnityEngine.Object AssetLoaderDelegate(string path, System.Type type);
/// <summary>
/// Parameter names here do not match the conversion direction the delegate names state.
/// </summary>
public delegate string GUIDFromPathDelegate(string guid);
public delegate string GetAssetPathDelegate(UnityEngine.Object asset);
public delegate string PathFromGUIDDelegate(string path);
public delegate void FunctionFSM(float deltaTime);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate UnityEngine.Object LoadAssetDelegate(string path, System.Type type);
