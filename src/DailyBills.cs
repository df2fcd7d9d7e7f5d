/*
 * Holds one date and the transactions for it. Transaction.GroupByDate creates one per distinct
 * date and puts every bill whose Date equals that value, time included, into BillList.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 每日账单对象
/// </summary>
public sealed class DailyBills
{
    /// <summary>
    /// 账单日期
    /// </summary>
    private DateTime date;

    /// <summary>
    /// 账单列表
    /// </summary>
    private List<Transaction> billList;

    public DateTime Date
    {
        get
        {
            return this.date;
        }

        set
        {
            this.date = value;
        }
    }

    public List<Transaction> BillList
    {
        get
        {
            return this.billList;
        }

        set
        {
            this.billList = value;
        }
    }
}
