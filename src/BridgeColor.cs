/// <summary>
/// A button toggles the bridges of its own colour.
/// </summary>
public enum BridgeColor
{
    Red,
    Green,
    Blue
}
