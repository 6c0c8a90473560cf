using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MIVEZA.Forms
{
	/// <summary>Implements a numeric text box.</summary>
	[ComVisible(false)]
	public class NumericTextBox : RichTextBox, IParseable
	{
		/// <summary>The designer container</summary>
		private System.ComponentModel.Container components;

		/// <summary>The underlying type code</summary>
		protected TypeCode typeCode;
		/// <summary>Whether or not the empty string is allowed</summary>
		protected bool allowEmptyString;
		/// <summary>The custom translated message</summary>
		protected string message;
		/// <summary>The custom translated title of the message</summary>
		protected string messageTitle;

		/// <summary>The minimum value allowed in this box</summary>
		protected object minValue;

		/// <summary>The maximum value allowed in this box</summary>
		protected object maxValue;


		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>Required designer method</summary>
		/// <remarks>Do not modify the contents of this method with the code editor.</remarks>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>Instantiates a default numeric text box to accept Int32 input.</summary>
		/// <remarks>This constructor is used by the designer to instantiate numeric text boxes created from the toolbox.</remarks>
		public NumericTextBox()
		{
			InitializeComponent();

			// Int32 is applied through the property so designer-created boxes start with a type
			// code that the setter accepts.
			TypeCode = TypeCode.Int32;
		}

		/// <summary>Instantiates a numeric text box for the given type code.</summary>
		/// <remarks>Use <see cref="NumericTextBox.SupportsTypeCode"/> to check that the given type is supported before using this constructor.</remarks>
		public NumericTextBox(TypeCode typeCode)
		{
			InitializeComponent();

			TypeCode = typeCode;
		}

		/// <summary>Gets or sets the <see cref="NumericTextBox"/>'s type code.</summary>
		/// <exception cref="NotSupportedException">Raised when attempting to assign the property a type code that <see cref="NumericTextBox"/> does not support.</exception>
		public TypeCode TypeCode
		{
			get
			{
				return typeCode;
			}
			set
			{
				// Every code accepted here must have a case in Parse; a supported code without one
				// would make Parse return false with no message.
				if (!SupportsTypeCode(value))
					throw new System.NotSupportedException("Numeric text boxes cannot be used for type " + value.ToString() + ".");

				typeCode = value;
			}
		}

		/// <summary>Gets or sets whether or not this <see cref="NumericTextBox"/> allows an empty string value to be entered.</summary>
		/// <value><see langword="true"/> if the text box allows empty strings; otherwise, <see langword="false"/>, and if so, <see cref="Parse"/> will report a parse error.</value>
		public bool AllowEmptyString
		{
			get
			{
				return allowEmptyString;
			}

			set
			{
				allowEmptyString = value;
			}
		}

		/// <summary>Gets or sets the translated message if the <see cref="Parse"/> method is in the failed state.</summary>
		/// <remarks>
		/// If the value is the empty string, then the general, typecode-based error messages are used.
		/// This property is set by <see cref="Parse"/>, but may be subsequently accessed to obtain a user-friendly message.
		/// </remarks>
		public string Message
		{
			get
			{
				return message;
			}

			set
			{
				message = value;
			}
		}

		string IParseable.Message
		{
			get
			{
				return Message;
			}

			set
			{
				Message = value;
			}
		}

		/// <summary>Gets or sets the title of the message if the <see cref="Parse"/> method is in the failed state.</summary>
		/// <remarks>
		/// You may translate this message when assigning a value to the property.
		/// </remarks>
		public string MessageTitle
		{
			get
			{
				return messageTitle;
			}

			set
			{
				messageTitle = value;
			}
		}

		string IParseable.MessageTitle
		{
			get
			{
				return MessageTitle;
			}

			set
			{
				MessageTitle = value;
			}
		}

		/// <summary>Returns a bool indicating whether or not <see cref="NumericTextBox"/> supports the given <paramref name="typeCode"/>.</summary>
		static public bool SupportsTypeCode(TypeCode typeCode)
		{
			// This list and the switch in Parse must stay in step, since the TypeCode setter
			// relies on it to reject codes that Parse cannot handle.
			switch (typeCode)
			{
				case TypeCode.Boolean:
				case TypeCode.Decimal:
				case TypeCode.Double:
				case TypeCode.Single:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Byte:
				case TypeCode.SByte:
					return true;

				default:
					return false;
			}
		}

		/// <summary>Gets or sets the minimum value that can be accepted by the <see cref="Parse"/> function.</summary>
		/// <remarks>
		/// For example, if the text box's type code is <see cref="TypeCode.UInt16"/>, then the MinValue must have been created by assigning a numeric constant literal that is a valid UInt16 value and the 'u' type specifier.  Similarly for <see cref="TypeCode.Double"/> or any of the other supported types.
		/// </remarks>
		public object MinValue
		{
			get
			{
				return minValue;
			}

			set
			{
				// value.GetType() throws NullReferenceException on null, so a bound cannot be
				// reset to null through this setter. The bound must match the current TypeCode, so
				// set TypeCode before MinValue or MaxValue.
				if (Type.GetTypeCode(value.GetType()) != typeCode)
					throw new System.ArgumentException("The new value must have the same type as the text box's type code");

				minValue = value;
			}
		}

		/// <summary>Gets or sets the maximum value that can be accepted by the <see cref="Parse"/> function.</summary>
		/// <remarks>
		/// For example, if the text box's type code is <see cref="TypeCode.UInt16"/>, then the MaxValue must have been created by assigning a numeric constant literal that is a valid UInt16 value and the 'u' type specifier.  Similarly for <see cref="TypeCode.Double"/> or any of the other supported types.
		/// </remarks>
		public object MaxValue
		{
			get
			{
				return maxValue;
			}

			set
			{
				// Same rule as MinValue: the boxed type must match TypeCode exactly, because Parse
				// unboxes the bound with a cast to that type.
				if (Type.GetTypeCode(value.GetType()) != typeCode)
					throw new System.ArgumentException("The new value must have the same type as the text box's type code");

				maxValue = value;
			}
		}

		/// <summary>Parses the textbox based on its underlying type and its minimum and maximum value properties.</summary>
		/// <remarks>
		/// <para>Specifically, this tries to parse the Text property of the control against the control's TypeCode and MinValue and MaxValue properties.  If the parse is successful, the return value is true.  Otherwise, the return value is false, and some descriptive strings are set as explained in the <see cref="Message"/> property's documentation.</para>
		/// <para>This function could also be considered Validate, in GUI-speak, but we use Parse to distinguish it from the System.Windows.Forms.Control.Validate method, which does something else entirely.</para>
		/// </remarks>
		public bool Parse()
		{
			// Empty text passes only when AllowEmptyString is set; otherwise it reaches the type's
			// Parse, which throws FormatException, and Message becomes the bad-format text.
			if (allowEmptyString && this.Text == "")
				return true;

			// These locals take the type defaults below, so the range message shows the effective
			// bounds while the MinValue and MaxValue fields stay null for later calls.
			object min = minValue, max = maxValue;

			try
			{
				switch (typeCode)
				{ 
					case TypeCode.Byte:
					{
						// Unset bounds default to the full range of the type. For example, a Byte
						// box with MinValue 10 and no MaxValue rejects "300" inside Byte.Parse and
						// "5" at the range check, and both report the range 10 to 255.
						if (min == null) min = (Byte)  0;
						if (max == null) max = Byte.MaxValue; 
						Byte v = Byte.Parse(this.Text);
						// A value outside the bounds throws the same OverflowException as a parse
						// overflow, so both share one message. The unboxing casts need each bound
						// boxed as exactly this type.
						if ((Byte) (min) > v || (Byte) (max) < v)
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.SByte:
					{
						if (min == null) min = SByte.MinValue;
						if (max == null) max = SByte.MaxValue; 
						SByte v = SByte.Parse(this.Text);
						if ((SByte) (min) > v || (SByte) (max) < v)
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.Int16:
					{
						if (min == null) min = Int16.MinValue;
						if (max == null) max = Int16.MaxValue; 
						Int16 v = Int16.Parse(this.Text);
						if ((Int16) (min) > v || (Int16) (max) < v)
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.UInt16:
					{
						if (min == null) min = (UInt16)  0;
						if (max == null) max = UInt16.MaxValue; 
						UInt16 v = UInt16.Parse(this.Text);
						if ((UInt16) (min) > v || (UInt16) (max) < v)
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.Int32:
					{
						if (min == null) min = Int32.MinValue;
						if (max == null) max = Int32.MaxValue; 
						Int32 v = Int32.Parse(this.Text);
						if ((Int32) min > v || (Int32) max < v)
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.UInt32:
					{
						if (min == null) min = (UInt32)  0;
						if (max == null) max = UInt32.MaxValue; 
						UInt32 v = UInt32.Parse(this.Text);
						if ((UInt32) min > v || (UInt32) max < v)
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.Int64:
					{
						if (min == null) min = Int64.MinValue;
						if (max == null) max = Int64.MaxValue; 
						Int64 v = Int64.Parse(this.Text);
						if ((Int64) (min) > v || (Int64) (max) < v)
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.UInt64:
					{
						if (min == null) min = (UInt64)  0;
						if (max == null) max = UInt64.MaxValue; 
						UInt64 v = UInt64.Parse(this.Text);
						if ((UInt64) (min) > v || (UInt64) (max) < v) 
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.Decimal:
					{
						if (min == null) min = Decimal.MinValue;
						if (max == null) max = Decimal.MaxValue; 
						Decimal v = Decimal.Parse(this.Text);
						if ((Decimal) (min) > v || (Decimal) (max) < v)
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.Single:
					{
						if (min == null) min = Single.MinValue;
						if (max == null) max = Single.MaxValue; 
						Single v = Single.Parse(this.Text);
						if ((Single) (min) > v || (Single) (max) < v)
							throw new System.OverflowException();
						return true;
					}
				
					case TypeCode.Double:
					{
						if (min == null) min = Double.MinValue;
						if (max == null) max = Double.MaxValue; 
						Double v = Double.Parse(this.Text);
						if ((Double) (min) > v || (Double) (max) < v)
							throw new System.OverflowException();
						return true;
					}

					case TypeCode.Boolean:
					{
						Boolean v;
						// Boolean ignores MinValue and MaxValue, and a failure here returns false
						// without setting Message.
						return Boolean.TryParse(this.Text, out v);
					}

					default:
						// Any other type code falls out of the switch and returns false without
						// setting Message.
						break;
				}
			}
			catch (System.OverflowException)
			{
				// Only the choice of resource format depends on Name. Both formats receive the
				// effective bounds, including the type defaults.
				this.message
					= this.Name == null
					? string.Format(Strings.ValueOutOfRange, min, max)
					: string.Format(Strings.NamedValueOutOfRange, this.Name, min, max)
					;
			}
			catch (System.FormatException)
			{
				// Only overflow and format failures are caught; any other exception from parsing
				// reaches the caller.
				this.message = string.Format(Strings.BadFormat, this.Text);
			}

			return false;
		}
	}
}
