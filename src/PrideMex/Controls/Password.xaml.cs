/*
 * A numeric keypad password entry that keeps two strings in step: the text box shows one mask
 * string per key press, while its Tag holds the key labels actually pressed. PasswordValue reads
 * back the Tag, Clear resets both, and a press of the OK button is passed on to OkClick
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace PrideMex.Controls
{
    public partial class Password : UserControl
    {
        private RoutedEventHandler _OkClick;
        public event RoutedEventHandler OkClick
        {
            // Subscribing retries the combine-and-swap until no other thread changed the handler
            // field between the read and the exchange, so concurrent adds are not lost.
            add
            {
                var handler = this._OkClick;
                RoutedEventHandler comparand;
                do
                {
                    comparand = handler;
                    var value2 = (RoutedEventHandler)Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this._OkClick, value2, comparand);
                }
                while (handler != comparand);
            }
            // Removal uses the same retry loop with Delegate.Remove.
            remove
            {
                var handler = this._OkClick;
                RoutedEventHandler comparand;
                do
                {
                    comparand = handler;
                    var value2 = (RoutedEventHandler)Delegate.Remove(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this._OkClick, value2, comparand);
                }
                while (handler != comparand);
            }
        }

        public Password()
        {
            InitializeComponent();   
        }

        public string PasswordValue
        {
            get
            {
                // A Tag that was never set gives an empty password rather than null.
                if (this.tbPassword.Tag != null)
                {
                    return this.tbPassword.Tag.ToString();
                }
                return string.Empty;
            }
        }

        public string Hint
        {
            set
            {
                tbPassword.Hint = value;
            }
        }

        private void Num_Click(object sender, RoutedEventArgs e)
        {
            tbPassword.Text += StringResources.PASSWORDMASK;
            if (this.tbPassword.Tag == null)
            {
                this.tbPassword.Tag = string.Empty;
            }
            Button button = sender as Button;
            // Each key appends its own label, so pressing 1 then 4 leaves Tag as "14" under two
            // mask strings.
            this.tbPassword.Tag = this.tbPassword.Tag + button.Content.ToString();
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            // Backspace drops the last character from both the shown text and the Tag, and with
            // empty text it does nothing.
            if (this.tbPassword.Text.Length > 0)
            {
                this.tbPassword.Text = this.tbPassword.Text.Substring(0, this.tbPassword.Text.Length - 1);
                this.tbPassword.Tag = this.tbPassword.Tag.ToString().Substring(0, this.tbPassword.Tag.ToString().Length - 1);
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The keypad's OK button is passed on as the sender.
            if (this._OkClick != null)
            {
                _OkClick(sender, e);
            }
        }

        public void Clear()
        {
            tbPassword.Text = string.Empty;
            this.tbPassword.Tag = string.Empty;
        }
    }
}
