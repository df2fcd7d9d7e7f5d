/*
 * Holds one backup entry: a file name, a display name, a creation time and a description, set
 * through the constructor or the accessors.
 */
using System;

public sealed class BackupItem
{
    private string fileName;

    private string backName;

    private DateTime createdAt;

    private string description;

    public BackupItem()
    {
    }

    /// <summary>
    /// Sets only the name and creation time. The file name and description stay null until they are
    /// set.
    /// </summary>
    public BackupItem(string name, DateTime created)
    {
        BackName = name;
        SetCreatedAt(created);
    }

    public string GetFileName()
    {
        return fileName;
    }

    public void SetFileName(string value)
    {
        fileName = value;
    }

    public string BackName
    {
        get { return backName; }
        set { backName = value; }
    }

    public DateTime GetCreatedAt()
    {
        return createdAt;
    }

    public void SetCreatedAt(DateTime value)
    {
        createdAt = value;
    }

    public string Description
    {
        get { return description; }
        set { description = value; }
    }
}
