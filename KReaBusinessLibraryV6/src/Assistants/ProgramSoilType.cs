/*
 * Maps each detailed soil state to a dimensionless coefficient held in a Data named after the
 * state, and groups states into coarser soil families. The shared Instance is built once when the
 * type is first used. The public constructor can also create separate instances, each filling its
 * own dictionary with the same sixteen entries. GetSoilTypeNameFromState needs no instance data
 * and reduces any state to its family.
 */
namespace KReaBusinessLibraryV6.Assistants
{
    using System.Collections.Generic;
    using KReaBusinessLibraryV6.ConvertibleData;

    public sealed class ProgramSoilType
    {
        /// <summary>
        /// Created during static initialization, so every caller of Instance shares one dictionary.
        /// </summary>
        private static readonly ProgramSoilType m_Instance = new ProgramSoilType();
        public static ProgramSoilType Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// Members run from 0 to 15 in family order (Tourbe, Argile, Limon, Sable, SableEtGraviers,
        /// Roche); inserting a member renumbers all later ones.
        /// </summary>
        public enum EnumSoilTypeState
        {
            Tourbe_NormalementConsolide = 0,
            Argile_SurConsolide,
            Argile_NormalementConsolide,
            Argile_SousConsolide,
            Limon_SurConsolide,
            Limon_NormalementConsolide,
            Limon_SousConsolide,
            Sable_SurConsolide,
            Sable_NormalementConsolide,
            Sable_SousConsolide,
            SableEtGraviers_SurConsolide,
            SableEtGraviers_NormalementConsolide,
            Roche_TresPeuFracture,
            Roche_Normal,
            Roche_TresFracture,
            Roche_TresAltere
        };

        /// <summary>
        /// Families numbered 0 to 5; each state maps to exactly one of them in
        /// GetSoilTypeNameFromState.
        /// </summary>
        public enum EnumSoilType
        {
            Tourbe = 0, Argile, Limon, Sable, SableEtGraviers, Roche
        };

        /// <summary>
        /// The setter and the Data values are public, so a change made through Instance is seen by
        /// every other user of Instance.
        /// </summary>
        public Dictionary<EnumSoilTypeState, Data> SoilTypes { get; set; }


        /// <summary>
        /// One entry is added per state, and Add throws on a repeated key. Coefficients take only
        /// the values 1, 0.67, 0.5, 0.33 and 0.25, e.g. Argile_NormalementConsolide = 0.67 and
        /// SableEtGraviers_NormalementConsolide = 0.25.
        /// </summary>
        public ProgramSoilType()
        {
            SoilTypes = new Dictionary<EnumSoilTypeState, Data>();
            SoilTypes.Add(EnumSoilTypeState.Tourbe_NormalementConsolide,
                          new Data("Tourbe_NormalementConsolide", 1, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Argile_SurConsolide,
                          new Data("Argile_SurConsolide", 1, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Argile_NormalementConsolide,
                          new Data("Argile_NormalementConsolide", 0.67, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Argile_SousConsolide,
                          new Data("Argile_SousConsolide", 0.5, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Limon_SurConsolide,
                          new Data("Limon_SurConsolide", 0.67, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Limon_NormalementConsolide,
                          new Data("Limon_NormalementConsolide", 0.5, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Limon_SousConsolide,
                          new Data("Limon_SousConsolide", 0.5, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Sable_SurConsolide,
                          new Data("Sable_SurConsolide", 0.5, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Sable_NormalementConsolide,
                          new Data("Sable_NormalementConsolide", 0.33, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Sable_SousConsolide,
                          new Data("Sable_SousConsolide", 0.33, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.SableEtGraviers_SurConsolide,
                          new Data("SableEtGraviers_SurConsolide", 0.33, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.SableEtGraviers_NormalementConsolide,
                          new Data("SableEtGraviers_NormalementConsolide", 0.25, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Roche_TresPeuFracture,
                          new Data("Roche_TresPeuFracture", 0.67, EnumDataType.SansUnite, false));
            // Kept on one line but added the same way as the other entries.
            SoilTypes.Add(EnumSoilTypeState.Roche_Normal, new Data("Roche_Normal", 0.5, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Roche_TresFracture,
                          new Data("Roche_TresFracture", 0.33, EnumDataType.SansUnite, false));
            SoilTypes.Add(EnumSoilTypeState.Roche_TresAltere,
                          new Data("Roche_TresAltere", 0.67, EnumDataType.SansUnite, false));
        }

        /// <summary>
        /// The default branch covers the four Roche states and also any integer outside the enum,
        /// so (EnumSoilTypeState)99 returns Roche.
        /// </summary>
        public EnumSoilType GetSoilTypeNameFromState(EnumSoilTypeState state)
        {
            switch (state)
            {
                case EnumSoilTypeState.Tourbe_NormalementConsolide:
                    return EnumSoilType.Tourbe;
                case EnumSoilTypeState.Argile_SurConsolide:
                case EnumSoilTypeState.Argile_NormalementConsolide:
                case EnumSoilTypeState.Argile_SousConsolide:
                    return EnumSoilType.Argile;
                case EnumSoilTypeState.Limon_SurConsolide:
                case EnumSoilTypeState.Limon_NormalementConsolide:
                case EnumSoilTypeState.Limon_SousConsolide:
                    return EnumSoilType.Limon;
                case EnumSoilTypeState.Sable_SurConsolide:
                case EnumSoilTypeState.Sable_NormalementConsolide:
                case EnumSoilTypeState.Sable_SousConsolide:
                    return EnumSoilType.Sable;
                case EnumSoilTypeState.SableEtGraviers_SurConsolide:
                case EnumSoilTypeState.SableEtGraviers_NormalementConsolide:
                    return EnumSoilType.SableEtGraviers;
                default:
                    return EnumSoilType.Roche;
            }
        }
    }
}
