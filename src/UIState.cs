/// <summary>
/// Whether the canvas blocks picking in the world.
/// </summary>
public static class UIState
{
    public static bool isBlocked
    {
        get { return CanvasBlocker.Instance != null && CanvasBlocker.Instance.IsBlocked(); }
    }
}
