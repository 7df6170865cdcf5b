/*
 * Holds, for one level of the wall, the minimum and maximum of displacement, bending moment and
 * shear force, both characteristic and design values, each as a Data object. The constructor gives
 * every property its own Data, set up with a symbol, a data type and a flag, so no property is
 * null on a new row. GetDataColonne maps each member of EnumColonnesResultats to the matching
 * property, letting callers read the row's columns through one enum-driven call.
 */
using System;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Une ligne d'enveloppe : extrema, à un niveau, des résultats des phases de l'enveloppe.
    /// </summary>
    public class LigneResultatsEnveloppe
    {
        /// <summary>
        /// Colonnes lisibles par GetDataColonne.
        /// </summary>
        public enum EnumColonnesResultats
        {
            /// <summary>
            /// There is no member for Niveau, so GetDataColonne cannot return the level.
            /// Displacement has only characteristic members, since the row has no design
            /// displacement.
            /// </summary>
            ValeurCaracteristiqueDeplacementMin,
            ValeurCaracteristiqueDeplacementMax,
            ValeurCaracteristiqueMomentFlechissantMin,
            ValeurCaracteristiqueMomentFlechissantMax,
            ValeurCaracteristiqueEffortTranchantMin,
            ValeurCaracteristiqueEffortTranchantMax,
            ValeurCalculMomentFlechissantMin,
            ValeurCalculMomentFlechissantMax,
            ValeurCalculEffortTranchantMin,
            ValeurCalculEffortTranchantMax
        }

        /// <summary>
        /// Level of the row, typed as DistanceCote and labelled "z"; it is the key of the row
        /// rather than an extremum.
        /// </summary>
        public Data Niveau { get; set; }
        public Data ValeurCaracteristiqueDeplacementMin { get; set; }
        public Data ValeurCaracteristiqueDeplacementMax { get; set; }
        public Data ValeurCaracteristiqueMomentFlechissantMin { get; set; }
        public Data ValeurCaracteristiqueMomentFlechissantMax { get; set; }
        public Data ValeurCaracteristiqueEffortTranchantMin { get; set; }
        public Data ValeurCaracteristiqueEffortTranchantMax { get; set; }
        public Data ValeurCalculMomentFlechissantMin { get; set; }
        public Data ValeurCalculMomentFlechissantMax { get; set; }
        public Data ValeurCalculEffortTranchantMin { get; set; }
        public Data ValeurCalculEffortTranchantMax { get; set; }

        /// <summary>
        /// Toutes les valeurs existent, sans valeur, avec les symboles et unités des extrema
        /// globaux de ResultatsEnveloppe.
        /// </summary>
        public LigneResultatsEnveloppe()
        {
            // Each call receives the property's current value, which is still null in a new
            // instance, along with the symbol, the data type and a flag. The result is stored back
            // into that same property.
            Niveau = DataHelper.GetInitializedData(Niveau, "z", EnumDataType.DistanceCote, false);
            // Min and Max share the symbol "d", so only the property that holds each object tells
            // the two apart.
            ValeurCaracteristiqueDeplacementMin = DataHelper.GetInitializedData(ValeurCaracteristiqueDeplacementMin, "d", EnumDataType.PetiteDistance, false);
            ValeurCaracteristiqueDeplacementMax = DataHelper.GetInitializedData(ValeurCaracteristiqueDeplacementMax, "d", EnumDataType.PetiteDistance, false);
            // Moment and effort columns pass true as the last argument, while the level and
            // displacements pass false.
            ValeurCaracteristiqueMomentFlechissantMin = DataHelper.GetInitializedData(ValeurCaracteristiqueMomentFlechissantMin, "M,k", EnumDataType.Moment, true);
            ValeurCaracteristiqueMomentFlechissantMax = DataHelper.GetInitializedData(ValeurCaracteristiqueMomentFlechissantMax, "M,k", EnumDataType.Moment, true);
            ValeurCaracteristiqueEffortTranchantMin = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortTranchantMin, "V,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueEffortTranchantMax = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortTranchantMax, "V,k", EnumDataType.Effort, true);
            // Design values use the ",d" suffix in place of the characteristic ",k", which keeps
            // the two sets apart when they are shown side by side.
            ValeurCalculMomentFlechissantMin = DataHelper.GetInitializedData(ValeurCalculMomentFlechissantMin, "M,d", EnumDataType.Moment, true);
            ValeurCalculMomentFlechissantMax = DataHelper.GetInitializedData(ValeurCalculMomentFlechissantMax, "M,d", EnumDataType.Moment, true);
            ValeurCalculEffortTranchantMin = DataHelper.GetInitializedData(ValeurCalculEffortTranchantMin, "V,d", EnumDataType.Effort, true);
            ValeurCalculEffortTranchantMax = DataHelper.GetInitializedData(ValeurCalculEffortTranchantMax, "V,d", EnumDataType.Effort, true);
        }

        /// <summary>
        /// Renvoie l'instance de la colonne portée par la ligne.
        /// </summary>
        public Data GetDataColonne(EnumColonnesResultats colonne)
        {
            // Data is a class, as the writes to .Value in ResultatsELU show. The switch therefore
            // hands back the object the property holds at call time, and a change to its Value
            // changes this row.
            switch (colonne)
            {
                case EnumColonnesResultats.ValeurCaracteristiqueDeplacementMin:
                    return ValeurCaracteristiqueDeplacementMin;
                case EnumColonnesResultats.ValeurCaracteristiqueDeplacementMax:
                    return ValeurCaracteristiqueDeplacementMax;
                case EnumColonnesResultats.ValeurCaracteristiqueMomentFlechissantMin:
                    return ValeurCaracteristiqueMomentFlechissantMin;
                case EnumColonnesResultats.ValeurCaracteristiqueMomentFlechissantMax:
                    return ValeurCaracteristiqueMomentFlechissantMax;
                case EnumColonnesResultats.ValeurCaracteristiqueEffortTranchantMin:
                    return ValeurCaracteristiqueEffortTranchantMin;
                case EnumColonnesResultats.ValeurCaracteristiqueEffortTranchantMax:
                    return ValeurCaracteristiqueEffortTranchantMax;
                case EnumColonnesResultats.ValeurCalculMomentFlechissantMin:
                    return ValeurCalculMomentFlechissantMin;
                case EnumColonnesResultats.ValeurCalculMomentFlechissantMax:
                    return ValeurCalculMomentFlechissantMax;
                case EnumColonnesResultats.ValeurCalculEffortTranchantMin:
                    return ValeurCalculEffortTranchantMin;
                case EnumColonnesResultats.ValeurCalculEffortTranchantMax:
                    return ValeurCalculEffortTranchantMax;
                // Reached only by a value outside the declared members, such as
                // (EnumColonnesResultats)10 after a cast. The exception carries the value that was
                // passed in.
                default:
                    throw new ArgumentOutOfRangeException(nameof(colonne), colonne, null);
            }
        }
    }
}
