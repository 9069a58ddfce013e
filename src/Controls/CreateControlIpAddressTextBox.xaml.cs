/*
 * Edits an IPv4 address as four digit boxes. Typing is limited to digits, input that would push a
 * box past 255 is refused, and a period key moves focus to the next box. Any box change re-parses
 * all four boxes into Number1..Number4 and rewrites Text as their dotted join. A Text set from
 * outside is split on '.' and pushed back into the boxes, each part clamped to 0–255.
 * OnTextChanged tells the two directions apart: when the new Text already equals the joined boxes,
 * the change came from the boxes and IpAddressChanged is raised instead of rewriting them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ConfigCreate.Controls
{
    /// <summary>
    /// CreateControlIpAddressTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class CreateControlIpAddressTextBox : UserControl
    {
        /// <summary>
        /// The Number properties are typed double? but only ever receive whole numbers from
        /// int.TryParse; null means the box is empty or does not parse.
        /// </summary>
        public static readonly DependencyProperty Number1Property = DependencyProperty.Register(nameof(Number1), typeof(double?), typeof(CreateControlIpAddressTextBox));

        public static readonly DependencyProperty Number2Property = DependencyProperty.Register(nameof(Number2), typeof(double?), typeof(CreateControlIpAddressTextBox));

        public static readonly DependencyProperty Number3Property = DependencyProperty.Register(nameof(Number3), typeof(double?), typeof(CreateControlIpAddressTextBox));

        public static readonly DependencyProperty Number4Property = DependencyProperty.Register(nameof(Number4), typeof(double?), typeof(CreateControlIpAddressTextBox));

        /// <summary>
        /// Text binds two-way by default, so a bound source receives every join written by
        /// PART_Number_ValueChanged.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(CreateControlIpAddressTextBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(CreateControlIpAddressTextBox), new FrameworkPropertyMetadata(false));


        /// <summary>
        /// Clamps a parsed part into 0–255, for example "300" gives "255", "-5" gives "0", and
        /// "abc" or "" give an empty box.
        /// </summary>
        private static string GetNumberText(string txt)
        {
            if (int.TryParse(txt, out var value))
            {
                value = Math.Min(255, value);
                value = Math.Max(0, value);
                return value.ToString();
            }
            return string.Empty;
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tbox = (CreateControlIpAddressTextBox)d;
            if (e.NewValue == null)
            {
                return;
            }
            // Writing a box below fires PART_Number_ValueChanged, which sets Text to the new join
            // and re-enters this method; that nested call finds the values equal and raises the
            // event, so it can fire once for each box whose text actually changes.
            if (e.NewValue.ToString() != GetIPText(tbox))
            {
                // Boxes beyond the parts supplied keep their old text, so Text "10" changes only
                // the first box, and parts after the fourth are ignored.
                var parts = e.NewValue?.ToString()?.Split('.');
                // Each field change runs PART_Number_ValueChanged, which parses Number1..Number4
                // from the clamped field text, so each lies between 0 and 255 or is null.
                if (parts != null && parts.Length >= 1)
                {
                    tbox.PART_Number1.Text = GetNumberText(parts[0]);
                }
                if (parts != null && parts.Length >= 2)
                {
                    tbox.PART_Number2.Text = GetNumberText(parts[1]);
                }
                if (parts != null && parts.Length >= 3)
                {
                    tbox.PART_Number3.Text = GetNumberText(parts[2]);
                }
                if (parts != null && parts.Length >= 4)
                {
                    tbox.PART_Number4.Text = GetNumberText(parts[3]);
                }
            }
            else
            {
                // Reached only when Text already matches the boxes, meaning the boxes are the
                // source of the change.
                tbox.IpAddressChanged?.Invoke(tbox, EventArgs.Empty);
            }
        }


        public event EventHandler<EventArgs>? IpAddressChanged;


        public CreateControlIpAddressTextBox()
        {
            InitializeComponent();
            // All four boxes share one set of handlers, which tell the boxes apart by sender.
            PART_Number1.PreviewTextInput += PART_Number_PreviewTextInput;
            PART_Number2.PreviewTextInput += PART_Number_PreviewTextInput;
            PART_Number3.PreviewTextInput += PART_Number_PreviewTextInput;
            PART_Number4.PreviewTextInput += PART_Number_PreviewTextInput;

            PART_Number1.PreviewKeyDown += PART_Number_PreviewKeyDown;
            PART_Number2.PreviewKeyDown += PART_Number_PreviewKeyDown;
            PART_Number3.PreviewKeyDown += PART_Number_PreviewKeyDown;
            PART_Number4.PreviewKeyDown += PART_Number_PreviewKeyDown;

            PART_Number1.TextChanged += PART_Number_ValueChanged;
            PART_Number2.TextChanged += PART_Number_ValueChanged;
            PART_Number3.TextChanged += PART_Number_ValueChanged;
            PART_Number4.TextChanged += PART_Number_ValueChanged;
        }
        public double? Number1
        {
            get { return (double?)GetValue(Number1Property); }
            set { SetValue(Number1Property, value); }
        }

        public double? Number2
        {
            get { return (double?)GetValue(Number2Property); }
            set { SetValue(Number2Property, value); }
        }

        public double? Number3
        {
            get { return (double?)GetValue(Number3Property); }
            set { SetValue(Number3Property, value); }
        }
        public double? Number4
        {
            get { return (double?)GetValue(Number4Property); }
            set { SetValue(Number4Property, value); }
        }

        public string? Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        private static string GetIPText(CreateControlIpAddressTextBox tbox)
        {
            // Empty boxes still contribute their separators, so two blank trailing boxes give
            // "192.168..".
            return string.Join(".", tbox.PART_Number1.Text, tbox.PART_Number2.Text, tbox.PART_Number3.Text, tbox.PART_Number4.Text);
        }
        private void PART_Number_ValueChanged(object sender, TextChangedEventArgs e)
        {
            // All four numbers are rebuilt on any change, not only the one for the box that raised
            // the event.
            Number1 = int.TryParse(PART_Number1.Text, out var num1) ? num1 : null;
            Number2 = int.TryParse(PART_Number2.Text, out var num2) ? num2 : null;
            Number3 = int.TryParse(PART_Number3.Text, out var num3) ? num3 : null;
            Number4 = int.TryParse(PART_Number4.Text, out var num4) ? num4 : null;
            // This write re-enters OnTextChanged, which sees Text equal to the join and raises
            // IpAddressChanged.
            this.Text = GetIPText(this);
        }
        private void PART_Number_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A read-only box skips the filter, since it takes no typed text anyway.
            if (((TextBoxBase)sender).IsReadOnly)
            {
                return;
            }
            // Every non-digit is refused, the period included; moving between boxes on a period is
            // done in PreviewKeyDown.
            var errorFilter = new Regex("[^0-9]+");
            e.Handled = errorFilter.IsMatch(e.Text);
            if (!e.Handled)
            {
                var box = (TextBox)sender;
                var text = box.Text;
                // Builds the text the box would hold after the input: the part before the caret,
                // the typed text, then what follows the selection.
                var leftpart = box.SelectionStart == text.Length ? text : text.Remove(box.SelectionStart);
                var inputchar = e.Text;
                var rightpart = text.Substring(box.SelectionStart + box.SelectionLength);
                int.TryParse(leftpart + inputchar + rightpart, out var num);
                // For example, with "25" and the caret at the end, typing "6" gives 256 and is
                // refused, while selecting "25" and typing "9" gives 9 and is accepted.
                if (num > 255)
                {
                    e.Handled = true;
                }
            }
        }
        private void PART_Number_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // Tab and Shift+Tab are left to the normal focus order, so they also leave the control.
            if (e.Key == Key.Decimal || e.Key == Key.OemPeriod)
            {
                // A period in the fourth box moves nowhere but is still swallowed below.
                if (sender == this.PART_Number1)
                {
                    this.PART_Number2.Focus();
                    // Selecting the whole next box lets new digits replace its old value.
                    this.PART_Number2.SelectAll();
                }
                if (sender == this.PART_Number2)
                {
                    this.PART_Number3.Focus();
                    this.PART_Number3.SelectAll();
                }
                if (sender == this.PART_Number3)
                {
                    this.PART_Number4.Focus();
                    this.PART_Number4.SelectAll();
                }
                // Marking every period handled keeps it out of all four boxes.
                e.Handled = true;
            }
        }
    }
}
