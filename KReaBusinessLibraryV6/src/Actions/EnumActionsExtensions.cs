using System.Linq;

namespace KReaBusinessLibraryV6.Actions
{
    public static class EnumActionsExtensions
    {
        /// <summary>
        /// Renvoie vrai si l'action est une action de type 3D
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool IsAction3D(this EnumActions action)
        {
            var enumType = typeof(EnumActions);

            // Throws if no enum member declared on EnumActions matches the value's name, for
            // example for a combined or undefined value.
            var attrs = enumType.GetMember(action.ToString()).FirstOrDefault(m => m.DeclaringType == enumType).GetCustomAttributes(typeof(Action3DAttribute), false);

            return attrs.Length > 0;
        }
    }
}
