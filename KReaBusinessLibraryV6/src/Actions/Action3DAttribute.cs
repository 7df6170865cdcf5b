/*
 * Marker attribute, usable only on fields, carrying no data or behaviour.
 */
using System;

namespace KReaBusinessLibraryV6.Actions
{
    [AttributeUsage(AttributeTargets.Field)]
    public class Action3DAttribute : Attribute
    {
        /*** Constructors ***/
        public Action3DAttribute()
        {
        }
    }
}
