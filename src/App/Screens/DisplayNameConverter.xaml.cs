using System;
using System.Globalization;
using System.Windows.Data;

namespace App.Screens
{
    public sealed class DisplayNameConverter : IValueConverter
    {
        /// <summary>
        /// The first non-empty value wins: memo, then description, then payer name, then the
        /// no-select text; a null or non-Transaction value gives an empty string.
        /// </summary>
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            string accountName = string.Empty;

            Transaction f = value as Transaction;
            if (f != null)
            {
                if (!string.IsNullOrEmpty(f.GetMemo()))
                {
                    accountName = f.GetMemo();
                }
                else if (!string.IsNullOrEmpty(f.Description))
                {
                    accountName = f.Description;
                }
                else if (f.GetPayer() != null)
                {
                    accountName = f.GetPayer().Name;
                }
                else
                {
                    accountName = Result.FORM_TITLE_NO_SELECT;
                }
            }

            return accountName;
        }

        // No need to implement converting back on a one-way binding 
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
