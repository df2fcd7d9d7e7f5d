namespace PrideMex
{
    /// <summary>
    /// The store's connection string, Category's SQL pieces and the text they are joined with.
    /// Root categories live in CategoryRoot, their children in CategoryChild; a bill carries its
    /// root category in its Recurrence column and its child category in its Schedule column.
    /// </summary>
    public static class StringResources
    {
        public const string CONNECTIONSTRING = "Data Source=Resources/DLL/algorithms.base.dll";

        public const string PAGEOFFESTONE = "'";
        public const string SQLESCAPE = "''";
        public const string SPLIT = "', '";
        public const string FULLSTOP = "')";

        /// <summary>The Password keypad's mask, one character for each digit typed.</summary>
        public const string CONNECTLINE = "*";

        public const string KEYIDENTIFICATION = "Id";
        public const string CODEIDENTIFICATION = "Code";
        public const string NAMEIDENTIFICATION = "Name";
        public const string DESCIDENTIFICATION = "Description";
        public const string NETVALUEIDENTIFICATION = "Rank";
        public const string CATEGORYIDENTIFICATION = "ParentId";

        public const string FUNDLIST = "SELECT Id, Code, Name, Description, Rank FROM CategoryRoot ORDER BY Rank, Id";
        public const string FUNDIDXLIST = "SELECT Id, ParentId, Code, Name, Description, Rank FROM CategoryChild ORDER BY Rank, Id";

        public const string FUNDGETROOTCHILDCOUNT = "SELECT COUNT(*) FROM Bill WHERE Recurrence = '";
        public const string FUNDGETCHILDCOUNT = "SELECT COUNT(*) FROM Bill WHERE Schedule = '";

        public const string FUNDINSERT1 = "INSERT INTO CategoryRoot (Id, Name, Code, Description) VALUES ('";
        public const string FUNDINSERT2 = "INSERT INTO CategoryChild (Id, ParentId, Name, Code, Description) VALUES ('";

        public const string FUNDUPDATE1 = "UPDATE CategoryRoot SET Name = '";
        public const string FUNDUPDATE2 = "UPDATE CategoryChild SET ParentId = '";
        public const string FUNDUPDATENAME = "', Name = '";
        public const string FUNDUPDATECODE = "', Code = '";
        public const string FUNDUPDATEDESC = "', Description = '";
        public const string FUNDUPDATEWHERE = "' WHERE Id = '";

        public const string FUNDCHECKPARENT = "SELECT Id FROM Bill WHERE Recurrence <> '";
        public const string FUNDCHECKPARENTWHERE = "' AND Schedule = '";
        public const string FUNDMOVEPARENT = "UPDATE Bill SET Recurrence = '";
        public const string FUNDMOVEPARENTWHERE = "' WHERE Schedule = '";

        public const string FUNDREMOVE = "DELETE FROM CategoryRoot WHERE Id = '";
        public const string FUNDREMOVECHILD = "DELETE FROM CategoryChild WHERE Id = '";
    }
}
