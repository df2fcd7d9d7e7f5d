/// <summary>
/// Seven kinds of money movement, numbered from zero in declaration order.
/// </summary>
public enum TransactionKind
{
    Expense = 0,
    Income = 1,
    Transfer = 2,
    Lend = 3,
    Borrow = 4,
    Repay = 5,
    Refund = 6,
}
