/*
 * Display property that carries three header labels and a delegate that reads the cell value from
 * an object of type T. A caller supplies the getter once and then calls GetPropertyValue for each
 * row object.
 */
using System;

namespace KReaBusinessLibraryV6.Printing.PropertiesToDisplay
{
    public class CustomAutoPropertiesToDisplay<T> : CustomPropertiesToDisplay 
    {
        /// <summary>
        /// Null is not rejected here; GetPropertyValue would then throw NullReferenceException when
        /// it invokes the getter.
        /// </summary>
        private readonly Func<T,object> _propertyGetter;
        public CustomAutoPropertiesToDisplay(string libelleUp, string libelleMiddle, string libelleBottom, Func<T, object> propertyGetter, TypCell typCell = TypCell.unique) : base(libelleUp, libelleMiddle, libelleBottom, typCell)
        {
            _propertyGetter = propertyGetter;
        }

        /// <summary>
        /// Chains to the first constructor, so Width is set after the base default of 44 has been
        /// applied. The overload below does the same for Height, whose default is 13.
        /// </summary>
        public CustomAutoPropertiesToDisplay(string libelleUp, string libelleMiddle, string libelleBottom, Func<T, object> propertyGetter, int width, TypCell typCell = TypCell.unique) : this(libelleUp, libelleMiddle, libelleBottom, propertyGetter, typCell)
        {
            Width = width;
        }

        public CustomAutoPropertiesToDisplay(string libelleUp, string libelleMiddle, string libelleBottom, int width, int height, Func<T, object> propertyGetter, TypCell typCell = TypCell.unique) : this(libelleUp, libelleMiddle, libelleBottom, propertyGetter, typCell)
        {
            Width = width;
            Height = height;
        }

        public object GetPropertyValue(T obj) {
            return _propertyGetter.Invoke(obj);
        }
    }
}
