namespace Tekla.Structural.Common
{
    using System;

    /// <summary>
    /// Class for passing any object/value as an event argument.
    /// </summary>
    /// <typeparam name="TType">The type of the object to be passed.</typeparam>
    public class EventArgs<TType> : EventArgs
    {
        /// <summary>
        /// Value can be changed after construction, so every handler sharing one instance sees a
        /// replacement made by an earlier handler, and so does the raiser.
        /// </summary>
        private TType value;

        /// <summary>
        /// Initializes a new instance of the EventArgs class.
        /// </summary>
        public EventArgs() : this(default(TType))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tekla.Structural.Common.EventArgs&lt;TType&gt;"/> class.
        /// </summary>
        /// <param name="value">The object to be set as value.</param>
        public EventArgs(TType value)
        {
            // The parameterless constructor forwards default(TType) here, so Value starts as null
            // for reference types and zero for numeric types.
            this.value = value;
        }

        /// <summary>
        /// Gets or sets the value of the event argument.
        /// </summary>
        /// <value>The object that is passed as a value in the event argument.</value>
        public TType Value
        {
            get
            {
                // No parameter exists in the getter, so value here is the field.
                return value;
            }

            set
            {
                // In a setter, value is the incoming argument and hides the field, so this. is
                // required; a bare value = value would assign the argument to itself.
                this.value = value;
            }
        }
    }

    /// <summary>
    /// Class for passing any two objects/values as an event argument.
    /// </summary>
    /// <typeparam name="TType1">The type of the first object to be passed.</typeparam>
    /// <typeparam name="TType2">the type of the second object to be passed.</typeparam>
    public class EventArgs<TType1, TType2> : EventArgs
    {
        /// <summary>
        /// The two values are independent and both settable, so a handler can change either one for
        /// later handlers.
        /// </summary>
        private TType1 value1;
        private TType2 value2;

        /// <summary>
        /// Initializes a new instance of the EventArgs class.
        /// </summary>
        public EventArgs() : this(default(TType1), default(TType2))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tekla.Structural.Common.EventArgs&lt;TType1, TType2&gt;"/> class.
        /// </summary>
        /// <param name="value1">The object to be set as first value.</param>
        /// <param name="value2">The object to be set as second value.</param>
        public EventArgs(TType1 value1, TType2 value2)
        {
            // The parameterless constructor forwards default values for both types here.
            this.value1 = value1;
            this.value2 = value2;
        }

        /// <summary>
        /// Gets or sets the first value of the event argument.
        /// </summary>
        /// <value>The first object that is passed as a value in the event argument.</value>
        public TType1 Value1
        {
            get
            {
                return value1;
            }

            set
            {
                // The field is named value1, so value here is always the setter's argument.
                this.value1 = value;
            }
        }

        /// <summary>
        /// Gets or sets the second value of the event argument.
        /// </summary>
        /// <value>The second object that is passed as a value in the event argument.</value>
        public TType2 Value2
        {
            get
            {
                return value2;
            }

            set
            {
                this.value2 = value;
            }
        }
    }

    /// <summary>
    /// Class for passing any three objects/values as an event argument.
    /// </summary>
    /// <typeparam name="TType1">The type of the first object to be passed.</typeparam>
    /// <typeparam name="TType2">the type of the second object to be passed.</typeparam>
    /// <typeparam name="TType3">the type of the third object to be passed.</typeparam>
    public class EventArgs<TType1, TType2, TType3> : EventArgs
    {
        /// <summary>
        /// The three values are independent and settable after construction.
        /// </summary>
        private TType1 value1;
        private TType2 value2;
        private TType3 value3;

        /// <summary>
        /// Initializes a new instance of the EventArgs class.
        /// </summary>
        public EventArgs() : this(default(TType1), default(TType2), default(TType3))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tekla.Structural.Common.EventArgs&lt;TType1, TType2, TType3&gt;"/> class.
        /// </summary>
        /// <param name="value1">The object to be set as first value.</param>
        /// <param name="value2">The object to be set as second value.</param>
        /// <param name="value3">The object to be set as third value.</param>
        public EventArgs(TType1 value1, TType2 value2, TType3 value3)
        {
            // The parameterless constructor forwards default values for all three types here.
            this.value1 = value1;
            this.value2 = value2;
            this.value3 = value3;
        }

        /// <summary>
        /// Gets or sets the first value of the event argument.
        /// </summary>
        /// <value>The first object that is passed as a value in the event argument.</value>
        public TType1 Value1
        {
            get
            {
                return value1;
            }

            set
            {
                this.value1 = value;
            }
        }

        /// <summary>
        /// Gets or sets the second value of the event argument.
        /// </summary>
        /// <value>The second object that is passed as a value in the event argument.</value>
        public TType2 Value2
        {
            get
            {
                return value2;
            }

            set
            {
                this.value2 = value;
            }
        }

        /// <summary>
        /// Gets or sets the third value of the event argument.
        /// </summary>
        /// <value>The third object that is passed as a value in the event argument.</value>
        public TType3 Value3
        {
            get
            {
                return value3;
            }

            set
            {
                this.value3 = value;
            }
        }
    }
}
