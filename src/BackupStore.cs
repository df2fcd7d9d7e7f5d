/*
 * Makes, lists, restores and deletes copies of the database file in isolated storage. CreateBackup
 * copies the live file under a name built from the current time, and LoadBackups lists existing
 * copies with their creation times for display. RestoreBackup copies a chosen copy over the live
 * file, then calls DataBootstrap.InitializeModules.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Data.SQLite;
using System.IO.IsolatedStorage;

public sealed class BackupStore
{
    public BackupStore()
    {
    }

    public static void DeleteBackup(string fileName)
    {
        using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
        {
            store.DeleteFile(StringTable.Get(173587645) + fileName);
        }
    }

    public static void RestoreBackup(string fileName)
    {
        using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
        {
            // Overwrite is true, so the live file is replaced. Reinitialization runs only after
            // the store has been disposed.
            store.CopyFile(StringTable.Get(173587645) + fileName, StringTable.Get(173587631), true);
        }
        DataBootstrap.InitializeModules();
    }

    public static void CreateBackup()
    {
        using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
        {
            if (!store.DirectoryExists(StringTable.Get(173587678)))
            {
                store.CreateDirectory(StringTable.Get(173587678));
            }

            // The time format comes from the string table. Two backups that format to the same
            // text get the same name, and the second overwrites the first.
            string date = DateTime.Now.ToString(StringTable.Get(173587657));

            store.CopyFile(StringTable.Get(173587631), StringTable.Get(173587708) + date + StringTable.Get(173588246), true);
        }
    }

    /// <summary>
    /// 获取账本的备份文件列表
    /// </summary>
    /// <returns>备份文件的集合</returns>
    public static ObservableCollection<BackupItem> LoadBackups()
    {
        ObservableCollection<BackupItem> list = new ObservableCollection<BackupItem>();
        using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
        {
            // When the directory is missing, an empty collection is returned.
            if (store.DirectoryExists(StringTable.Get(173587678)))
            {
                string[] names = store.GetFileNames(StringTable.Get(173588252));
                BackupItem backup = null;
                foreach (string path in names)
                {
                    backup = new BackupItem();
                    // GetFileNames yields bare file names, so the prefix is added again to read
                    // each creation time.
                    var time = store.GetCreationTime(StringTable.Get(173587645) + path);
                    backup.SetFileName(path);
                    backup.SetCreatedAt(time.DateTime);
                    backup.Description = StringTable.Get(173588237) + time.DateTime.ToString(StringTable.Get(173588284));
                    // Takes 14 characters starting at index 8 of the file name; a name shorter
                    // than 22 characters throws ArgumentOutOfRangeException.
                    backup.BackName = StringTable.Get(173588260) + path.Substring(8, 14);
                    list.Add(backup);
                }
            }
        }
        return list;
    }
}
