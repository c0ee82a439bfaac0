namespace Microsoft.WindowsAPICodePack.Resources
{
    /// <summary>
    /// The messages that the dialog classes throw with.
    /// </summary>
    internal static class LocalizedMessages
    {
        /// <summary>
        /// Thrown when a dialog control is given a null or empty name.
        /// </summary>
        internal static string DialogControlNameCannotBeEmpty
        {
            get { return "Dialog control name cannot be empty or null."; }
        }

        /// <summary>
        /// Thrown when a named dialog control is given another name.
        /// </summary>
        internal static string DialogControlsCannotBeRenamed
        {
            get { return "Dialog controls cannot be renamed."; }
        }
    }
}
