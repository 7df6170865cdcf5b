/*
 * List of error texts or localization keys; HasError means non-empty, and CopyFrom replaces the
 * contents rather than appending.
 */
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.ConvertibleData
{
    public class ErrorMessages : List<string>
    {
        public bool HasError => Count > 0;

        public void CopyFrom(ErrorMessages source)
        {
            Clear();
            AddRange(source);
        }
    }
}
