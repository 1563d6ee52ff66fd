/// <summary>
/// Start and end callbacks of GTransitions and GEffects.
/// </summary>
public delegate void Callback();

/// <summary>
/// The channel a GTransitions tween animates.
/// </summary>
public enum TRANSITION_TYPE
{
    POSITION,
    ROTATION,
    SCALE,
    COLOR
}
