namespace SymeBex.Helpers
{
    /// <summary>
    /// Button sets beyond MessageBoxButton. The values are compared as ints with MessageBoxButton's
    /// (0, 1, 3, 4), so none of them may equal one of those.
    /// </summary>
    public enum SoldeNiaMessageBoxButtons
    {
        YesNoDontShowAgain = 5,
        YesNoLater = 6
    }
}
