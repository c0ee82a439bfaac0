using System;
using Microsoft.WindowsAPICodePack.Resources;

namespace Microsoft.WindowsAPICodePack.Dialogs
{

    /// <summary>
    /// This abstract class encapsulates common properties and methods 
    /// for all the Vista Dialog Controls.
    /// </summary>
    public abstract class DialogControl
    {
        /// <summary>
        /// Set once. The Name setter throws on any change after a non-empty name has been stored.
        /// </summary>
        string name;

        #region Constructors
        // This is the default constructor 
        // Sets the Id
        /// <summary>
        /// This abstract base class encapsulates the common
        /// features shared by all the Dialog Controls.
        /// </summary>
        protected DialogControl()
        {
            // Each control takes the next value of a static counter shared by every DialogControl
            // type.
            Id = nextId;
            // Check for int overflow
            if (nextId == Int32.MaxValue)
            {
                // On reaching Int32.MaxValue the counter wraps back to its starting value of 9
                // instead of overflowing. Ids are unique only until that wrap.
                nextId = 9;
            }
            else
            {
                nextId++;
            }
        }

        /// <summary>
        /// This abstract base class encapsulates the common
        /// features shared by all Dialog Controls
        /// </summary>
        /// <param name="name">The name of this control.</param>
        protected DialogControl(string name)
            : this()
        {
            Name = name;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the associated DialogContainer.
        /// </summary>
        public IDialogControlHost HostingDialog { get; set; }

        /// <summary>
        /// Gets the control name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Null and empty are both rejected. A second assignment throws even when the new
                // name equals the current one.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException(LocalizedMessages.DialogControlNameCannotBeEmpty);
                }
                else if (!string.IsNullOrEmpty(name))
                {
                    throw new InvalidOperationException(LocalizedMessages.DialogControlsCannotBeRenamed);
                }

                name = value;
            }
        }

        /// <summary>
        /// Gets the control ID.
        /// </summary>
        public int Id { get; private set; }

        #endregion

        #region Protected methods
        /// <summary>
        /// Checks whether a control property change is allowed.
        /// </summary>
        /// <param name="propName">The property name.</param>
        protected void CheckPropertyChangeAllowed(string propName)
        {
            // With no host attached this does nothing, so properties can be set before the control
            // joins a dialog.
            if (HostingDialog != null)
            {
                HostingDialog.IsControlPropertyChangeAllowed(propName, this);
            }
        }

        /// <summary>
        /// Applies a control property change.
        /// </summary>
        /// <param name="propName">The property name.</param>
        protected void ApplyPropertyChange(string propName)
        {
            // Without a host the change is only stored locally and nothing is pushed to a dialog.
            if (HostingDialog != null)
            {
                HostingDialog.ApplyControlPropertyChange(propName, this);
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Determines whether two DialogControl objects are the same
        /// by comparing their ID's.
        /// </summary>
        /// <param name="obj">The object to compare this object to.</param>
        /// <returns><B>true</B> if the objects are the same; otherwise the return value is <B>false</B>.</returns>
        public override bool Equals(object obj)
        {
            DialogControl dotObj = obj as DialogControl;
            // Equality uses Id alone, so two controls are equal only when they hold the same Id.
            return dotObj != null
                && Id == dotObj.Id;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // If we don't override, the project gets tons of compiler warnings
            return Name == null
                ? ToString().GetHashCode()
                : Name.GetHashCode();
        }
        #endregion
        #region Private or Internal Members

        /// <summary>
        /// Starts at 9, the same value the constructor wraps back to.
        /// </summary>
        static int nextId = 9;
        #endregion
    }
}
