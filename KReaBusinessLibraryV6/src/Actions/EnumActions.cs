/*
 * Lists every kind of phasing action: two-dimensional actions first, then 3D ones, each marked
 * with the Action3D attribute, and last the 3D mesher's pseudo-entries. Members take implicit
 * values counted from 0 in declaration order, so inserting a member renumbers every member after
 * it.
 */
namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Type d'une action de phasage. Les actions 3D portent l'attribut <see cref="Action3DAttribute"/>.
    /// </summary>
    public enum EnumActions
    {
        /// <summary>
        /// Being 0, NotSet is the value of any EnumActions field that was never assigned.
        /// </summary>
        NotSet,
        PousseeReduite,
        PressionMaximale,
        SurchargeCaquot,
        SurchargeCaquotPhasage,
        SurchargeBoussinesq,
        SurchargeGraux,
        Moment,
        ChargesTrapezoidales,
        ForceLineaire,
        ExcavationEau,
        Remblaiement,
        Risberme,
        PoseBlindage,
        Buton,
        Tirant,
        Encastrement,
        AppuiSurfacique,
        Lierne,
        ModificationRaideurEcran,
        AssistantCorrosion,
        RehausseEcran,
        AncrageLiaison,
        Dalle,
        RedefinitionCouchesSols,
        PousseeButeeImposee,
        ActionHydraulique,
        GradientHydraulique,
        CoefficientMEL,
        Deplacement,
        ModificationFacteurBetaD,
        OptionsKranz,
        Seisme,
        CoefficientPartiels,

        // 3D
        [Action3D] Excavation3D,
        [Action3D] Lierne3D,
        [Action3D] Poutre3D,
        [Action3D] ActionHydraulique3D,
        [Action3D] ActionTirantScelle3D,
        [Action3D] ActionTirantLiaison3D,
        [Action3D] Remblaiement3D,
        [Action3D] Dalle3D,
        [Action3D] ActionSurchargeCaquot3D,
        [Action3D] ActionSurchargeBoussinesq3D,
        [Action3D] ActionModificationEcran3D,
        [Action3D] Bracon,
        [Action3D] ActionRadier3D,
        [Action3D] ActionButon3D,
        [Action3D] RedefinitionCouchesSols3D,
        [Action3D] ForcePonctuelle3D,
        [Action3D] PousseeButeeImposee3D,
        [Action3D] ChargeSurfacique3D,
        [Action3D] Buton3DMultiple,
        [Action3D] TirantScelle3DMultiple,
        [Action3D] ForcePonctuelle3DMultiple,
        [Action3D] Poutre3DMultiple,

        // Pseudo-actions du mailleur 3D (sols, lignes de force des sols, structure)
        [Action3D] Soil,
        [Action3D] SoilForceLine3d,
        [Action3D] Structure3d
    }
}
