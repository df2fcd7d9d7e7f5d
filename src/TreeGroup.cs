/*
 * A named group holding a list of TreeLeaf items.
 */
using System.Collections.Generic;

public sealed class TreeGroup
{
    public List<TreeLeaf> Items
    {
        get;
        set;
    }

    public string Name
    {
        get;
        set;
    }
}
