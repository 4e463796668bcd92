/*
 * Event handlers for the text boxes styled by this resource dictionary. They filter typed and
 * pasted input for numeric fields, move focus forward on Enter, and undo invalid edits when focus
 * leaves a box. Undoing works through UpdateTarget, which copies the bound source value back into
 * the text and discards what the user typed.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;


namespace BatteryPack.NonCAD.UI
{
    public partial class EGStyles : ResourceDictionary
    {
        public EGStyles()
        {
            this.InitializeComponent();
        }

        private void PositiveNumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any non-digit, and setting Handled blocks that input. The check
            // sees only the newly typed characters, so "7" passes while "-" or "." is rejected.
            Regex regex = new Regex("[^0-9]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }

        private void PositiveDecimalValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            // The '.' inside the pattern is replaced by the culture's decimal separator. For
            // example, with "," as the separator, "," is accepted and "." is rejected. Only the
            // new characters in e.Text are tested, not the whole text.
            var regexText = (@"^[.][0-9]+$|^[0-9]*[.]{0,1}[0-9]*$").Replace(".", ci.NumberFormat.NumberDecimalSeparator);
            Regex regex = new Regex(regexText);
            var valid = regex.IsMatch(e.Text);
            e.Handled = !valid;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            if(tb!= null)
            {
                // This accepts an optional leading minus, then digits with an optional fraction,
                // or a bare fraction. The separator is always '.', regardless of culture. For
                // example, "-3." and ".5" pass, while "1e5" and "" fail.
                string decRegex = @"^[-]?(?:\d+(?:\.\d*)?|\.\d+)$";

                if( Regex.IsMatch(tb.Text, decRegex) == false ||string.IsNullOrEmpty(tb.Text))
                {
                    var exp = tb.GetBindingExpression(TextBox.TextProperty);
                    if (exp != null)
                        exp.UpdateTarget();
                }
            }
        }

        private void TextBox_LostKBFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Keyboard-focus loss runs the same revert check as logical focus loss.
            TextBox_LostFocus(sender, e);
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                // Wrapped lets Enter on the last focusable control move focus back to the first
                // one.
                request.Wrapped = true;
                ((TextBox)sender).MoveFocus(request);
            }
        }



        //parameter  text can't  be lost when  double value  entered wrongly
        private void TextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var tb = sender as TextBox;

            // double.TryParse uses the current culture and accepts exponents and thousands
            // separators. So "1e3" keeps the edit, while "abc" or empty text reverts to the bound
            // value.
            if (!double.TryParse(tb.Text, out _))
            {
                var exp = tb.GetBindingExpression(TextBox.TextProperty);
                if (exp != null)
                    exp.UpdateTarget();
            }

        }

        //parameter  text can't  be lost when  double value  entered wrongly
        private void DecimalTextBoxInDGCell_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var tb = sender as TextBox;

            if (!double.TryParse(tb.Text, out _))
            {
                var exp = tb.GetBindingExpression(TextBox.TextProperty);
                if (exp != null)
                    exp.UpdateTarget();
            }

        }

        private void SelectAddress(object sender, KeyboardFocusChangedEventArgs e)
        {
            //can't use SelectAll,  because will cause the first char will be  duplicated.
        }

        private void PositiveNumericTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // The check reads the clipboard directly rather than the pasted DataObject.
            var txtBoxText = Clipboard.GetText();

            // Only 1 to 30 digits are allowed. For "12a", the paste is handled and its data is
            // replaced with an empty string, so nothing is inserted.
            Regex regex = new Regex(@"^[0-9]{1,30}$");
            bool isEnable = regex.IsMatch(txtBoxText);

            if (!isEnable)
            {
                e.Handled = true;
                e.DataObject = new DataObject(typeof(string), "");
                return;
            }
        }

        private void SelectAddress(object sender, MouseButtonEventArgs e)
        {
            //can't use SelectAll,  because will cause the first char will be  duplicated.
        }
    }
}
