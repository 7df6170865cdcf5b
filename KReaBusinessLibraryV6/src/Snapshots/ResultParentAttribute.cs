/*
 * Attribute, allowed only on fields, that records an EnumResults3D value in its Parent property.
 */
using System;

namespace KReaBusinessLibraryV6.Snapshots
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ResultParentAttribute : Attribute
    {
        public EnumResults3D Parent { get; set; }
    }
}
