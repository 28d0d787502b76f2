namespace Assets.Scripts.UI
{
    /// <summary>
    /// Colours of a config slider's handle.
    /// </summary>
    public enum HandlerColors
    {
        Green,
        Orange,
        Yellow
    }
}
