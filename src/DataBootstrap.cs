/*
 * Copies bundled database resources into isolated storage on first run or on reset, then fills the
 * new database with starter accounts, borrowers, categories, members and schema statements inside
 * one transaction. Bootstrap is the full reset path: it clears the saved session id, closes the
 * database connection, reseeds with reset set, and then clears each model type's cache so later
 * reads come from the new data. SeedIfMissing does work only when the database file is absent, so
 * an existing database keeps its data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.IO.IsolatedStorage;

public sealed class DataBootstrap
{
    public DataBootstrap()
    {
    }

    public static void SeedIfMissing()
    {
        // Passing false means an existing database file is left untouched and no sample data is
        // added.
        Seed(false);
    }

    public static void Seed(bool reset)
    {
        string databasePath = "Resources/DLL/algorithms.base.dll";
        Assembly assembly = Assembly.GetExecutingAssembly();
        string assemblyName = assembly.FullName.Substring(0, assembly.FullName.IndexOf(','));
        IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

        // The copy runs when the file is absent or when a reset is asked for; with reset, the
        // existing file is overwritten.
        if (!store.FileExists(databasePath) || reset)
        {
            // The resource's relative path is reused as the isolated storage path, so the copy
            // sits at the same relative location.
            CopyResource(assemblyName, databasePath, databasePath);
            CopyResource(assemblyName, "?????", "?????");

            if (reset)
            {
                // Bootstrap closes the connection before calling Seed(true), so it is reopened
                // here, after the files are replaced and before sample data is written.
                Database.OpenConnection();
            }

            // Sample data is written only inside this branch, so a database that was already
            // present is never seeded twice.
            SeedSampleData();
        }
    }

    /// <summary>
    /// Create truncates, so a shorter resource copied over a longer file leaves no old tail bytes.
    /// </summary>
    private static void CopyResource(string assemblyName, string resourcePath, string targetPath)
    {
        IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
        // The relative Uri is resolved against the application package's resources.
        Stream source = Application.GetResourceStream(new Uri(resourcePath, UriKind.Relative)).Stream;
        IsolatedStorageFileStream target = new IsolatedStorageFileStream(targetPath, FileMode.Create, FileAccess.Write, store);
        // Rewinds to the start so the whole resource is copied, whatever position the stream had.
        source.Position = 0L;

        CopyStream(source, target);

        // Flushing before Close makes sure buffered bytes reach the isolated storage file.
        target.Flush();
        target.Close();
        source.Close();
        target.Dispose();
    }

    private static void CopyStream(Stream source, IsolatedStorageFileStream target)
    {
        // Copies in 32 KB chunks. A Read may return fewer bytes than the buffer holds, so only the
        // count it returned is written, and a count of 0 marks the end of the source.
        byte[] buffer = new byte[32768];
        long position = source.Position;
        int read;

        do
        {
            read = source.Read(buffer, 0, buffer.Length);

            if (read > 0)
            {
                target.Write(buffer, 0, read);
            }
        }
        while (read > 0);

        // Puts the source back at the position it had before the copy. That is 0 when called from
        // CopyResource.
        source.Position = position;
    }

    /// <summary>
    /// Clears the cached data of the five model types so later reads come from the reseeded
    /// database. Bootstrap calls this last, after Seed(true).
    /// </summary>
    public static void InitializeModules()
    {
        Transaction.ResetCache();
        Account.ResetCache();
        Borrower.ResetCache();
        Category.ClearCache();
        Member.ResetCache();
    }

    public static void SeedSampleData()
    {
        // Every insert and schema statement below runs in one transaction that is committed only
        // after the last statement.
        Database.BeginTransaction();

        #region 创建账户
        Account account = new Account();
        account.SetCode("!?????");
        account.Name = "????";
        account.SetKind("0?0?");
        account.Amount = 0;
        account.Description = "????";
        account.Save();

        account = new Account();
        account.Name = "??";
        account.SetCode("!>!01");
        account.SetKind("18 ");
        account.Amount = 0;
        account.Description = "??";
        account.Save();
        #endregion

        #region 创建分类
        Borrower borrower = new Borrower();
        borrower.SetCode("!?????");
        borrower.Name = "?????";
        borrower.Description = "?????";
        borrower.Insert();

        // The order of this list fixes the codes. With sequence starting at 1, the first name gets
        // "01" and the tenth gets "10". Every name must also be a key in children, or the lookup
        // in CreateCategories throws KeyNotFoundException.
        List<string> names = new List<string>();
        names.Add("2????");
        names.Add("9201203");
        names.Add("5542031");
        names.Add("9095333");
        names.Add("2208201");
        names.Add("??");
        names.Add("6440111");
        names.Add("2548?00");
        names.Add("5194011");
        names.Add("?????");

        Dictionary<string, List<string>> children = new Dictionary<string, List<string>>();
        children.Add("2????", new List<string>(new string[] { "?????", "??", "??", "??" }));
        children.Add("9201203", new List<string>(new string[] { "01", "12", "23" }));
        children.Add("5542031", new List<string>(new string[] { "??", "??" }));
        children.Add("9095333", new List<string>(new string[] { "???", "????" }));
        children.Add("2208201", new List<string>(new string[] { "??", "?1", "??" }));
        children.Add("??", new List<string>(new string[] { "11", "22" }));
        children.Add("6440111", new List<string>(new string[] { "34", "45" }));
        children.Add("2548?00", new List<string>(new string[] { "54" }));
        children.Add("5194011", new List<string>(new string[] { "2???", "??" }));
        children.Add("?????", new List<string>(new string[] { "?????" }));

        // Both counters are passed by ref, so the second group continues the numbering. The first
        // group has 10 parents, so the second group's parents get "11" and "12". It has
        // 4+3+2+2+3+2+2+1+2+1 = 22 children, so the second group's children start at "23".
        int sequence = 1;
        int childSequence = 1;
        CreateCategories("!>?????", ref sequence, ref childSequence, names, children);

        names = new List<string>();
        names.Add("23????");
        names.Add("2???");

        children = new Dictionary<string, List<string>>();
        children.Add("23????", new List<string>(new string[] { "66987", "44987" }));
        children.Add("2???", new List<string>(new string[] { "2???" }));

        CreateCategories("!<?????", ref sequence, ref childSequence, names, children);

        Member member = new Member();
        member.SetCode("!?????");
        member.Name = "?????15";
        member.Description = "?????15";
        member.Insert();

        member = new Member();
        member.SetCode("!>!01");
        member.Name = "?????";
        member.Description = "?????";
        member.Insert();
        #endregion

        #region 创建 SQL 语句
        // The schema statements run in the same transaction as the inserts above, so the commit
        // applies all of them together.
        Database.ExecuteNonQuery("CREATE a (aID, aParentID, aName,aDescription, aSortIndex);");


        Database.ExecuteNonQuery("CREATE a (aID, aParentID, aName, aDescription, aSortIndex);");


        Database.ExecuteNonQuery("CREATE y (yID, yType, yName, yDescription);");


        // Each trigger runs before a delete on its table and raises ABORT when its EXISTS subquery
        // finds a row, so that delete fails with the message. The doubled quote is SQL escaping
        // for an apostrophe.
        Database.ExecuteNonQuery("CREATE TRIGGER CHK_ADELETE BEFORE DELETE ON x BEGIN SELECT CASE WHEN EXISTS (SELECT 1 FROM y WHERE ab') THEN RAISE(ABORT, 'Can''t delete') END; END;");


        Database.ExecuteNonQuery("CREATE TRIGGER CHK_YDELETE BEFORE DELETE ON h BEGIN SELECT CASE WHEN EXISTS (SELECT 1 FROM t WHe') THEN RAISE(ABORT, 'Can''t delete') END; END;");
        Database.CommitTransaction();
        #endregion
    }

    /// <summary>
    /// Inserts one level of parent categories in groupCode, each followed by its children. Codes
    /// are two digits with zero padding below 10, so sequence 3 becomes "03" and 12 stays "12".
    /// </summary>
    private static void CreateCategories(string groupCode, ref int sequence, ref int childSequence, List<string> names, Dictionary<string, List<string>> children)
    {
        Category category;
        Category child;

        // Parents are numbered from sequence and children from the separate childSequence, so a
        // child code can equal a parent code. Children are tied to their parent only through
        // SetParentCode.
        foreach (string name in names)
        {
            category = new Category();

            if (sequence < 10)
            {
                category.SetCode("0" + sequence);
            }
            else
            {
                category.SetCode(sequence.ToString());
            }

            category.Name = name;
            category.SetGroupCode(groupCode);
            category.Description = name;
            category.Insert();

            sequence++;

            // The parent's code is read back after Insert and stored on each of its children.
            string parentCode = category.GetCode();
            List<string> childNames = children[name];

            foreach (string childName in childNames)
            {
                child = new Category();

                if (childSequence < 10)
                {
                    child.SetCode("0" + childSequence);
                }
                else
                {
                    child.SetCode(childSequence.ToString());
                }

                child.SetParentCode(parentCode);
                child.Name = childName;
                child.SetGroupCode(groupCode);
                child.Description = childName;
                child.Insert();

                childSequence++;
            }
        }
    }

    public static void Bootstrap()
    {
        // The stored session id is cleared and saved before the database is rebuilt.
        AppSettings.Instance().SetSessionId(string.Empty);
        AppSettings.Instance().Save();

        // The connection is closed before Seed(true) overwrites the database file.
        Database.CloseConnection();
        Seed(true);
        InitializeModules();
    }
}
