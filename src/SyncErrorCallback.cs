/// <summary>
/// Receives one SyncError; the delegate returns nothing, so any result must come back through the
/// item.
/// </summary>
public delegate void SyncErrorCallback(SyncError item);
