using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Data.SQLite;
using System.IO.IsolatedStorage;

public sealed class ItemStore
{
    public ItemStore()
    {
    }

    public static void DeleteBackup(string AFileName)
    {
        using (IsolatedStorageFile mFile = IsolatedStorageFile.GetUserStoreForApplication())
        {
            mFile.DeleteFile(StringTable.Get(173587645) + AFileName);
        }
    }

    public static void RestoreBackup(string AFileName)
    {
        using (IsolatedStorageFile mFile = IsolatedStorageFile.GetUserStoreForApplication())
        {
            mFile.CopyFile(StringTable.Get(173587645) + AFileName, StringTable.Get(173587631), true);
        }
        DataBootstrap.InitializeModules();
    }

    public static void CreateBackup()
    {
        using (IsolatedStorageFile mFile = IsolatedStorageFile.GetUserStoreForApplication())
        {
            if (!mFile.DirectoryExists(StringTable.Get(173587678)))
            {
                mFile.CreateDirectory(StringTable.Get(173587678));
            }

            string mDate = DateTime.Now.ToString(StringTable.Get(173587657));

            mFile.CopyFile(StringTable.Get(173587631), StringTable.Get(173587708) + mDate + StringTable.Get(173588246), true);
        }
    }

    /// <summary>
    /// 获取账本的备份文件列表
    /// </summary>
    /// <returns>备份文件的集合</returns>
    public static ObservableCollection<StoredItem> LoadBackups()
    {
        ObservableCollection<StoredItem> mList = new ObservableCollection<StoredItem>();
        using (IsolatedStorageFile mFile = IsolatedStorageFile.GetUserStoreForApplication())
        {
            if (mFile.DirectoryExists(StringTable.Get(173587678)))
            {
                string[] names = mFile.GetFileNames(StringTable.Get(173588252));
                StoredItem bi = null;
                foreach (string path in names)
                {
                    bi = new StoredItem();
                    var time = mFile.GetCreationTime(StringTable.Get(173587645) + path);
                    bi.SetFileName(path);
                    bi.SetCreatedAt(time.DateTime);
                    bi.Description = StringTable.Get(173588237) + time.DateTime.ToString(StringTable.Get(173588284));
                    bi.BackName = StringTable.Get(173588260) + path.Substring(8, 14);
                    mList.Add(bi);
                }
            }
        }
        return mList;
    }
}
