/*
 * Serializable struct in the global namespace holding a sheet name and long id.
 */
using System;

[Serializable]
public struct Sheet
{
    public string Name;
    public long Id;
}
