namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>
    /// This abstract class encapsulates common properties and methods 
    /// for a TaskDialog Control.
    /// </summary>
    public abstract class TaskDialogControl : DialogControl
    {
        #region Constructors

        /// <summary>
        /// This abstract base class encapsulates the common
        /// features shared by all the TaskDialog Controls.
        /// </summary>
        protected TaskDialogControl()
            : base()
        {
        }

        /// <summary>
        /// This abstract base class encapsulates the common
        /// features shared by all Dialog Controls.
        /// </summary>
        /// <param name="name">The name of this control.</param>
        protected TaskDialogControl(string name)
            : base(name)
        {
        }
        #endregion
    }
}
