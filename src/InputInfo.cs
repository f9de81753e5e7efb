/// <summary>
/// What the input system hands to a clicked object.
/// </summary>
public class InputInfo
{
}
