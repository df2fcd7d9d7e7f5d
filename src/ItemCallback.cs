/// <summary>
/// Receives one ItemInfo; the delegate returns nothing, so any result must come back through the
/// item.
/// </summary>
public delegate void ItemCallback(ItemInfo item);
