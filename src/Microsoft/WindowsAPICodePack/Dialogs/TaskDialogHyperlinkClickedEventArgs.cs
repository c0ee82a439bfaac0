namespace Microsoft.WindowsAPICodePack.Dialogs
{
    using System;

    /// <summary>
    /// This event data class is used to communicate information
    /// about a TaskDialog when a hyperlink is clicked.
    /// </summary>
    public class TaskDialogHyperlinkClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new TaskDialogHyperlinkClickedEventArgs with the given
        /// hyperlink text.
        /// </summary>
        /// <param name="linkText">
        /// The hyperlink text that was clicked in the Task Dialog.
        /// </param>
        public TaskDialogHyperlinkClickedEventArgs(string linkText)
        {
            // Stored as given, null included. The setter is public, so a handler can change the
            // text that later handlers read.
            LinkText = linkText;
        }

        /// <summary>
        /// Gets or sets the hyperlink text that was clicked.
        /// </summary>
        public string LinkText { get; set; }
    }
}
