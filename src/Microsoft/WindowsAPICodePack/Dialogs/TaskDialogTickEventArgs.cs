namespace Microsoft.WindowsAPICodePack.Dialogs
{
    using System;

    /// <summary>
    /// This event data class is used to communicate 
    /// information about a TaskDialog tick event.
    /// </summary>
    public class TaskDialogTickEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new TaskDialogTickEventArgs with the given
        /// number of elapsed milliseconds.
        /// </summary>
        /// <param name="ticks">
        /// The number of milliseconds that have passed since the dialog opened.
        /// </param>
        public TaskDialogTickEventArgs(int ticks)
        {
            // Milliseconds since the dialog opened. Only this constructor sets Ticks, so it cannot
            // change once the arguments exist.
            Ticks = ticks;
        }

        /// <summary>
        /// Gets the number of milliseconds that have passed since the dialog opened.
        /// </summary>
        public int Ticks
        {
            get;
            private set;
        }
    }
}
