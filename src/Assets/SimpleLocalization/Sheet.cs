/*
 * Serializable value pair of a sheet name and a long numeric id.
 */
using System;

namespace Assets.SimpleLocalization
{
    /// <summary>
    /// The Serializable attribute marks the struct so serializers can store both public fields.
    /// </summary>
    [Serializable]
    public struct Sheet
    { 
        public string Name;
        public long Id;
    }
}
