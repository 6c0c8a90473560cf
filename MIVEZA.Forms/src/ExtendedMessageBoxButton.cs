namespace MIVEZA.Forms
{
	using System;
	
	/// <summary>
	/// Represents a button in an extended message box.
	/// </summary>
	public class ExtendedMessageBoxButton
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedMessageBoxButton"/> class.
		/// </summary>
		public ExtendedMessageBoxButton()			
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedMessageBoxButton"/> class.
		/// </summary>
		/// <param name="text">The button text.</param>
		/// <param name="value">The value that will be returned when this button is clicked.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="text"/> is null.</exception>
		/// <exception cref="System.ArgumentNullException"><paramref name="value"/> is null.</exception>
		public ExtendedMessageBoxButton(string text, string value)			
		{
			// Empty strings are rejected too and reported as ArgumentNullException.
			if (string.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}
            
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException("value");
			}
			
			// These checks apply only here. The property setters and the parameterless constructor
			// accept null, so Text and Value may still end up null.
			Text = text;
			Value = value;
		}
		
		/// <summary>
		/// Gets or sets the button text.
		/// </summary>
		public string Text { get; set; }
		
		/// <summary>
		/// Gets or sets the value that will be returned when this button is clicked.
		/// </summary>
		public string Value { get; set; }
		
		/// <summary>
		/// Gets or sets the help text to be displayed by the HelpButton. 
		/// </summary>
		public string HelpText { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether the button shall be used as the CancelButton, 
		/// i.e. when the user presses the ESC key. Note that only a single button can be a CancelButton.
		/// </summary>
		public bool IsCancelButton { get; set; }		
	}
}
