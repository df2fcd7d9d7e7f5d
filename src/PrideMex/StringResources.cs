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

        public const string QUOTE = "'";
        public const string SQLESCAPE = "''";
        public const string SPLIT = "', '";
        public const string VALUESEND = "')";

        /// <summary>The Password keypad's mask, one character for each digit typed.</summary>
        public const string PASSWORDMASK = "*";

        public const string KEYIDENTIFICATION = "Id";
        public const string CODEIDENTIFICATION = "Code";
        public const string NAMEIDENTIFICATION = "Name";
        public const string DESCIDENTIFICATION = "Description";
        public const string RANKIDENTIFICATION = "Rank";
        public const string PARENTIDENTIFICATION = "ParentId";

        public const string ROOTLIST = "SELECT Id, Code, Name, Description, Rank FROM CategoryRoot ORDER BY Rank, Id";
        public const string CHILDLIST = "SELECT Id, ParentId, Code, Name, Description, Rank FROM CategoryChild ORDER BY Rank, Id";

        public const string ROOTBILLCOUNT = "SELECT COUNT(*) FROM Bill WHERE Recurrence = '";
        public const string CHILDBILLCOUNT = "SELECT COUNT(*) FROM Bill WHERE Schedule = '";

        public const string ROOTINSERT = "INSERT INTO CategoryRoot (Id, Name, Code, Description) VALUES ('";
        public const string CHILDINSERT = "INSERT INTO CategoryChild (Id, ParentId, Name, Code, Description) VALUES ('";

        public const string ROOTUPDATE = "UPDATE CategoryRoot SET Name = '";
        public const string CHILDUPDATE = "UPDATE CategoryChild SET ParentId = '";
        public const string UPDATENAME = "', Name = '";
        public const string UPDATECODE = "', Code = '";
        public const string UPDATEDESC = "', Description = '";
        public const string UPDATEWHERE = "' WHERE Id = '";

        public const string BILLOTHERPARENT = "SELECT Id FROM Bill WHERE Recurrence <> '";
        public const string BILLOTHERPARENTWHERE = "' AND Schedule = '";
        public const string BILLMOVEPARENT = "UPDATE Bill SET Recurrence = '";
        public const string BILLMOVEPARENTWHERE = "' WHERE Schedule = '";

        public const string ROOTREMOVE = "DELETE FROM CategoryRoot WHERE Id = '";
        public const string CHILDREMOVE = "DELETE FROM CategoryChild WHERE Id = '";
    }
}
