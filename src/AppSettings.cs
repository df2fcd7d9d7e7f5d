/*
 * Keeps the user's login state, account, password, session id, sync and backup dates, lock
 * password and phone in one lazily created object backed by the platform's isolated storage
 * application settings. Instance loads the object on first use through Load, which reads each
 * value with GetValue and falls back to false or an empty string when a key is absent. Setters
 * change only the in-memory copy. Nothing reaches storage until Save writes every field back under
 * the same keys and persists the settings.
 */
using System.Text;
using Newtonsoft.Json;
using System.Data.SQLite;
using System.Windows;
using System.IO.IsolatedStorage;

public sealed class AppSettings
{
    /// <summary>
    /// Cached object created by the first Instance call and returned by every later call.
    /// </summary>
    private static AppSettings _self;

    private bool loggedIn;

    private string _UserAccount;

    private string _Password;

    private string _SessionId;

    private string _LastSyncDate;

    private string _LastBackupDate;

    private string _LockPassword;

    private string _Phone;

    public void SetLoggedIn(bool value)
    {
        this.loggedIn = value;
    }

    public bool IsLoggedIn()
    {
        return this.loggedIn;
    }

    public void SetUserAccount(string value)
    {
        this._UserAccount = value;
    }

    public string GetUserAccount()
    {
        return this._UserAccount;
    }

    public void SetPassword(string value)
    {
        this._Password = value;
    }

    public string GetPassword()
    {
        return this._Password;
    }

    public void SetSessionId(string value)
    {
        this._SessionId = value;
    }

    public string GetSessionId()
    {
        return this._SessionId;
    }

    public void SetLastSyncDate(string value)
    {
        this._LastSyncDate = value;
    }

    public string GetLastSyncDate()
    {
        return this._LastSyncDate;
    }

    public void SetLastBackupDate(string value)
    {
        this._LastBackupDate = value;
    }

    public string GetLastBackupDate()
    {
        return this._LastBackupDate;
    }

    /// <summary>
    /// 本地锁密码; empty means no lock.
    /// </summary>
    public void SetLockPassword(string value)
    {
        this._LockPassword = value;
    }

    public string GetLockPassword()
    {
        return this._LockPassword;
    }

    /// <summary>
    /// 反馈手机号
    /// </summary>
    public void SetPhone(string value)
    {
        this._Phone = value;
    }

    public string GetPhone()
    {
        return this._Phone;
    }

    /// <summary>
    /// Private, so instances come only from Load, usually reached through Instance.
    /// </summary>
    private AppSettings()
    {
    }

    /// <summary>
    /// Loads the shared object on the first call only. Later calls return the same object, so a
    /// value changed through a setter is seen by every caller even before Save runs.
    /// </summary>
    public static AppSettings Instance()
    {
        if (_self == null)
        {
            _self = Load();
        }
        return _self;
    }

    /// <summary>
    /// Builds a new object from storage on every call, separate from the cached one. Each key read
    /// here must match the key Save writes, or the value will not survive a restart.
    /// </summary>
    public static AppSettings Load()
    {
        var config = new AppSettings();
        config.SetLoggedIn(GetValue<bool>(StringTable.Get(173588305), false));
        config.SetUserAccount(GetValue<string>(StringTable.Get(173588298), string.Empty));
        config.SetPassword(GetValue<string>(StringTable.Get(173588351), string.Empty));
        config.SetSessionId(GetValue<string>(StringTable.Get(173588332), string.Empty));
        config.SetLastSyncDate(GetValue<string>(StringTable.Get(173588383), string.Empty));
        config.SetLastBackupDate(GetValue<string>(StringTable.Get(173588360), string.Empty));
        config.SetLockPassword(GetValue<string>("LockPassword", string.Empty));
        config.SetPhone(GetValue<string>("Phone", string.Empty));
        return config;
    }

    /// <summary>
    /// Returns the stored value for key, or defaultValue when nothing has been saved under it. For
    /// example, on a first run the login flag comes back false.
    /// </summary>
    static T GetValue<T>(string key, T defaultValue)
    {
        T value;
        if (!IsolatedStorageSettings.ApplicationSettings.TryGetValue(key, out value))
        {
            value = defaultValue;
        }
        return value;
    }

    /// <summary>
    /// Writes every field as it currently stands, then calls Save on the settings store so the
    /// values are kept across restarts.
    /// </summary>
    public void Save()
    {
        var config = IsolatedStorageSettings.ApplicationSettings;
        config[StringTable.Get(173588305)] = this.IsLoggedIn();
        config[StringTable.Get(173588298)] = this.GetUserAccount();
        config[StringTable.Get(173588351)] = this.GetPassword();
        config[StringTable.Get(173588332)] = this.GetSessionId();
        config[StringTable.Get(173588383)] = this.GetLastSyncDate();
        config[StringTable.Get(173588360)] = this.GetLastBackupDate();
        config["LockPassword"] = this.GetLockPassword();
        config["Phone"] = this.GetPhone();
        config.Save();
    }
}
