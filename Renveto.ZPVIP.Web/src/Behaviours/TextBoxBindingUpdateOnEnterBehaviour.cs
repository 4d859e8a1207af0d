/*
 * Pushes a bound TextBox's text to its binding source when Return is pressed. It hooks KeyDown on
 * attach and unhooks it on detach, so the handler does not outlive the attachment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Renveto.ZPVIP.Web.Behaviours
{
    /// <summary>
    /// Triggers a Bindings Updated when the user hits the enter button
    /// </summary>
    public class TextBoxBindingUpdateOnEnterBehaviour : Behavior<TextBox>
    {
        #region Methods
        protected override void OnAttached()
        {
            AssociatedObject.KeyDown += OnTextBoxKeyDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.KeyDown -= OnTextBoxKeyDown;
        }
        #endregion

        #region Events

        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // UpdateSource writes the current text whatever the binding's UpdateSourceTrigger is,
            // so Return commits the edit without the box losing focus.
            if (e.Key == Key.Return)
            {
                var textBox = sender as TextBox;
                textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }
        #endregion
    }
}
