namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// The dialog that hosts dialog controls; the control asks it before a property changes and
    /// tells it once the change is made.
    /// </summary>
    public interface IDialogControlHost
    {
        /// <summary>
        /// Checks whether the control's property may change now.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="control">The control whose property changes.</param>
        /// <returns><B>true</B> if the change is allowed.</returns>
        bool IsControlPropertyChangeAllowed(string propertyName, DialogControl control);

        /// <summary>
        /// Applies the control's changed property to the dialog.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="control">The control whose property changed.</param>
        void ApplyControlPropertyChange(string propertyName, DialogControl control);
    }
}
