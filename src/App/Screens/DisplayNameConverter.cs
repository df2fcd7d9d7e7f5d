/*
 * Turns a Transaction into the title text shown for it in a binding; any other value, including
 * null, yields an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace App.Screens
{
    public sealed class DisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            string title = string.Empty;

            Transaction transaction = value as Transaction;
            if (transaction != null)
            {
                // Takes the first non-empty of memo, Description and payer name, then falls back
                // to FORM_TITLE_NO_SELECT. For example, an empty memo with Description "Rent"
                // gives "Rent".
                if (!string.IsNullOrEmpty(transaction.GetMemo()))
                {
                    title = transaction.GetMemo();
                }
                else if (!string.IsNullOrEmpty(transaction.Description))
                {
                    title = transaction.Description;
                }
                else if (transaction.GetPayer() != null)
                {
                    // Any payer object is enough for this branch; its Name is returned as it
                    // stands.
                    title = transaction.GetPayer().Name;
                }
                else
                {
                    title = Result.FORM_TITLE_NO_SELECT;
                }
            }

            return title;
        }

        // No need to implement converting back on a one-way binding 
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // ConvertBack hands the value back unchanged.
            return value;
        }
    }
}
