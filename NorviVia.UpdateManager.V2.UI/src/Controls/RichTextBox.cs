/*
 * Lets a WPF rich text box show a string through data binding: setting Text rebuilds the whole
 * document as one paragraph, and edits typed into the box do not write back to Text.
 */
using System.Windows;
using System.Windows.Documents;

namespace NorviVia.UpdateManager.V2.UI.Controls
{
	/// <summary>
	/// A RichTextBox whose text can be bound.
	/// </summary>
	public class RichTextBox : System.Windows.Controls.RichTextBox
	{
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
			"Text", typeof(string), typeof(RichTextBox), new PropertyMetadata(null, OnTextChanged));

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>
		/// Null shows as an empty paragraph instead of reaching the Run.
		/// </summary>
		private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((RichTextBox)d).Document = new FlowDocument(new Paragraph(new Run((string)e.NewValue ?? string.Empty)));
		}
	}
}
