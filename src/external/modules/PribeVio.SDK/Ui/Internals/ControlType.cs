namespace PribeVio.SDK.Ui.Internals;

/// <summary>
/// Simplified control types.
/// </summary>
public enum ControlType
{
    /// <summary>
    /// Icon button
    /// </summary>
    IconButton,

    /// <summary>
    /// Arrow navigation grid
    /// </summary>
    ArrowGrid,

    /// <summary>
    /// Static text label
    /// </summary>
    Label
}
