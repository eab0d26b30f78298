namespace TordeRel
{
    /// <summary>
    /// State of a two-step confirmation: the confirming part is hidden or shown.
    /// </summary>
    public enum ActionConfirmState
    {
        Hide,
        Show
    }
}
