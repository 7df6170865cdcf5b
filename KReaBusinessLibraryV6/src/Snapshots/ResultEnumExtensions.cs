/*
 * Builds display labels of the form "name [unit]" for result quantities by pairing a localized
 * name with the unit label the active project uses for that quantity. Each public
 * GetLocalizedStringWithUnit overload calls its matching private GetUnitLabelForType, which sorts
 * enum members into displacement, effort and moment groups and asks Project.ActiveProject for the
 * label. Some groups pass an extra true argument to GetUnitLabel. Members outside every group get
 * an empty unit, so the label ends in " []".
 */
namespace KReaBusinessLibraryV6.Snapshots
{
    public static class ResultEnumExtensions
    {
        /// <summary>
        /// Only Un has its own localization key; every other member, dUn and the default alike,
        /// gets the dUn text. For example, UX gets the dUn name followed by the small-distance
        /// unit.
        /// </summary>
        public static string GetLocalizedStringWithUnit(this EnumSubResults3D type)
        {
            string unitLabel = GetUnitLabelForType(type);

            switch (type)
            {
                case EnumSubResults3D.Un:
                    return (string)Project.Localizer["EnumResults3D.DeplacementNormalUn", Localization.LocalizedGroup.Enumerations] + " [" + unitLabel + "]";
                case EnumSubResults3D.dUn:
                    return (string)Project.Localizer["EnumResults3D.DeplacementNormaldUn", Localization.LocalizedGroup.Enumerations] + " [" + unitLabel + "]";
                default:
                    return (string)Project.Localizer["EnumResults3D.DeplacementNormaldUn", Localization.LocalizedGroup.Enumerations] + " [" + unitLabel + "]";
            }
        }
        /// <summary>
        /// Each displacement component and its d-prefixed counterpart share the PetiteDistance
        /// unit. NX/VY/VZ and MX/MY/MZ use the plain Effort and Moment labels. The double-letter
        /// NXX/NYY/NXY and MXX/MYY/MXY groups call the same types with true.
        /// </summary>
        private static string GetUnitLabelForType(this EnumSubResults3D type)
        {
            switch (type)
            {
                case EnumSubResults3D.U:
                case EnumSubResults3D.dU:
                case EnumSubResults3D.Un:
                case EnumSubResults3D.dUn:
                case EnumSubResults3D.U2D:
                case EnumSubResults3D.dU2D:
                case EnumSubResults3D.UX:
                case EnumSubResults3D.dUX:
                case EnumSubResults3D.UY:
                case EnumSubResults3D.dUY:
                case EnumSubResults3D.UZ:
                case EnumSubResults3D.dUZ:
                    return Project.ActiveProject.GetUnitLabel(ConvertibleData.EnumDataType.PetiteDistance);

                case EnumSubResults3D.NX:
                case EnumSubResults3D.VY:
                case EnumSubResults3D.VZ:
                    return Project.ActiveProject.GetUnitLabel(ConvertibleData.EnumDataType.Effort);

                case EnumSubResults3D.NXX:
                case EnumSubResults3D.NYY:
                case EnumSubResults3D.NXY:
                    return Project.ActiveProject.GetUnitLabel(ConvertibleData.EnumDataType.Effort, true);

                case EnumSubResults3D.MX:
                case EnumSubResults3D.MY:
                case EnumSubResults3D.MZ:
                    return Project.ActiveProject.GetUnitLabel(ConvertibleData.EnumDataType.Moment);

                case EnumSubResults3D.MXX:
                case EnumSubResults3D.MYY:
                case EnumSubResults3D.MXY:
                    return Project.ActiveProject.GetUnitLabel(ConvertibleData.EnumDataType.Moment, true);

                // An empty unit here makes the caller produce text like "name []" rather than
                // failing.
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Unlike the 3D overload, the name comes from the member's own LocalizedString, so each
        /// member keeps its own text.
        /// </summary>
        public static string GetLocalizedStringWithUnit(this EnumTypeResultIso type)
        {
            string unitLabel = GetUnitLabelForType(type);
            return type.LocalizedString() + " [" + unitLabel + "]";
        }
        /// <summary>
        /// Each Screen variant shares the unit of its non-screen counterpart, e.g. MxxScreen and
        /// Mxx both use Moment with true.
        /// </summary>
        private static string GetUnitLabelForType(this EnumTypeResultIso type)
        {
            switch (type)
            {
                case EnumTypeResultIso.Ux:
                case EnumTypeResultIso.Uy:
                case EnumTypeResultIso.Uz:
                case EnumTypeResultIso.Un:
                    return Project.ActiveProject.GetUnitLabel(ConvertibleData.EnumDataType.PetiteDistance);

                case EnumTypeResultIso.Myy:
                case EnumTypeResultIso.Mxx:
                case EnumTypeResultIso.MyyScreen:
                case EnumTypeResultIso.MxxScreen:
                    return Project.ActiveProject.GetUnitLabel(ConvertibleData.EnumDataType.Moment, true);

                case EnumTypeResultIso.Sy:
                case EnumTypeResultIso.Nyy:
                case EnumTypeResultIso.Nxx:
                case EnumTypeResultIso.Sx:
                case EnumTypeResultIso.SyScreen:
                case EnumTypeResultIso.NyyScreen:
                case EnumTypeResultIso.NxxScreen:
                case EnumTypeResultIso.SxScreen:
                    return Project.ActiveProject.GetUnitLabel(ConvertibleData.EnumDataType.Effort, true);

                default:
                    return string.Empty;
            }
        }
    }
}
