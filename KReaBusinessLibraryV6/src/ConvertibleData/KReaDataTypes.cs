/*
 * Builds, on each call, a new table that maps each of the 38 EnumDataType members to a DataType.
 * Each DataType carries, for the single unit system MetricSystem1_KN, a unit label, an optional
 * per-length label and a display precision in decimals. The local Add function creates the
 * DataType, attaches its unit-system detail and stores it, so each Add line below is one complete
 * entry.
 */
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.ConvertibleData
{
    /// <summary>
    /// The program's data types: unit labels and display precision of every
    /// <see cref="EnumDataType"/> in each unit system.
    /// </summary>
    public static class KReaDataTypes
    {
        /// <summary>
        /// Builds one <see cref="DataType"/> per <see cref="EnumDataType"/>. Values are stored in the
        /// units of MetricSystem1_KN, so its factors are all 1. A per-length label is followed by the
        /// label of LongueurUnitaireEcran (see ProgramDataTypes.GetUnitLabel).
        /// </summary>
        public static Dictionary<EnumDataType, DataType> InitializeProgramDataTypes()
        {
            var types = new Dictionary<EnumDataType, DataType>();

            // Picks the three-argument detail when labelPerLength is null, so only the types given
            // a per-length label get the four-argument constructor.
            void Add(EnumDataType type, string label, string labelPerLength, int precision)
            {
                var dataType = new DataType(type);
                var detail = labelPerLength == null
                    ? new DataTypeUnitSystemDetailWithLength(EnumUnitSystem.MetricSystem1_KN, label, precision)
                    : new DataTypeUnitSystemDetailWithLength(EnumUnitSystem.MetricSystem1_KN, label, labelPerLength, precision);
                // The detail is keyed by unit system; MetricSystem1_KN is the only member of
                // EnumUnitSystem, so each type gets exactly one detail.
                dataType.DataTypeUnitSystemDetails.Add(EnumUnitSystem.MetricSystem1_KN, detail);
                // Dictionary.Add throws ArgumentException if a type is listed twice, so each
                // EnumDataType must appear in exactly one Add call below.
                types.Add(type, dataType);
            }

            Add(EnumDataType.SansUnite, string.Empty, null, 3);
            Add(EnumDataType.SansUnite2Decimales, string.Empty, null, 2);
            // Precision 9 and above shows the value as it is, up to nine decimals.
            Add(EnumDataType.SansUniteNonFormate, string.Empty, null, 9);
            Add(EnumDataType.Entier, string.Empty, null, 0);
            Add(EnumDataType.Pourcentage, "%", null, 2);
            Add(EnumDataType.DistanceCote, "m", null, 2);
            Add(EnumDataType.MmPreciseDistanceCote, "m", null, 3);
            Add(EnumDataType.DistanceNonFormate, "m", null, 9);
            // Its label "ml" is the one placed after the per-length labels below, so "kN/"
            // displays as "kN/ml"; changing it changes every per-length unit.
            Add(EnumDataType.LongueurUnitaireEcran, "ml", null, 2);
            Add(EnumDataType.PetiteDistance, "mm", null, 2);
            Add(EnumDataType.PetiteDistance1Decimale, "mm", null, 1);
            Add(EnumDataType.PetiteDistanceSansDecimale, "mm", null, 0);
            Add(EnumDataType.Aire, "m²", null, 6);
            Add(EnumDataType.AireCentimetres, "cm²", null, 2);
            Add(EnumDataType.PetiteAire, "mm²", null, 1);
            Add(EnumDataType.Inertie, "cm⁴", null, 2);
            Add(EnumDataType.Angle, "°", null, 2);
            Add(EnumDataType.AngleRadian, "rad", null, 4);
            Add(EnumDataType.Rotation, "rad", null, 6);
            Add(EnumDataType.Effort, "kN", "kN/", 2);
            Add(EnumDataType.Moment, "kN.m", "kN.m/", 2);
            Add(EnumDataType.Pression, "kPa", "kPa/", 2);
            Add(EnumDataType.Cohesion, "kPa", null, 2);
            Add(EnumDataType.IncrementCohesion, "kPa/m", null, 2);
            Add(EnumDataType.PoidsVolumique, "kN/m³", null, 2);
            Add(EnumDataType.PoidsSurfacique, "kN/m²", "kN/m²/", 2);
            Add(EnumDataType.CoefficientReaction, "kN/m³", "kN/m³/", 0);
            Add(EnumDataType.IncrementCoefficientReaction, "kN/m⁴", "kN/m⁴/", 0);
            Add(EnumDataType.Raideur, "kN/m", "kN/m/", 0);
            Add(EnumDataType.RaideurEnRotation, "kN.m/rad", "kN.m/rad/", 0);
            Add(EnumDataType.Rigidite, "kPa", "kPa/", 0);
            Add(EnumDataType.RigiditeCylindrique, "kN/m³", null, 0);
            Add(EnumDataType.ProduitInertie, "kN.m²", "kN.m²/", 0);
            Add(EnumDataType.LimiteElastique, "kPa", null, 0);
            Add(EnumDataType.ModulePile, "cm³/m", null, 0);
            Add(EnumDataType.PoidsPile, "kg/m²", null, 1);
            Add(EnumDataType.Temperature, "°C", null, 1);
            Add(EnumDataType.ParVariationTemperature, "/°C", null, 8);

            // The caller gets its own dictionary and DataType objects; a later call builds new
            // ones and shares nothing with this result.
            return types;
        }
    }
}
