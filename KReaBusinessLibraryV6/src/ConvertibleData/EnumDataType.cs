namespace KReaBusinessLibraryV6.ConvertibleData
{
    /// <summary>
    /// Kind of quantity held by a <see cref="Data"/>: it gives the unit label and the display
    /// precision (see <see cref="KReaDataTypes"/>).
    /// </summary>
    public enum EnumDataType
    {
        SansUnite,
        SansUnite2Decimales,
        SansUniteNonFormate,
        Entier,
        Pourcentage,
        DistanceCote,
        MmPreciseDistanceCote,
        DistanceNonFormate,
        LongueurUnitaireEcran,
        PetiteDistance,
        PetiteDistance1Decimale,
        PetiteDistanceSansDecimale,
        Aire,
        AireCentimetres,
        PetiteAire,
        Inertie,
        Angle,
        AngleRadian,
        Rotation,
        Effort,
        Moment,
        Pression,
        Cohesion,
        IncrementCohesion,
        PoidsVolumique,
        PoidsSurfacique,
        CoefficientReaction,
        IncrementCoefficientReaction,
        Raideur,
        RaideurEnRotation,
        Rigidite,
        RigiditeCylindrique,
        ProduitInertie,
        LimiteElastique,
        ModulePile,
        PoidsPile,
        Temperature,
        ParVariationTemperature
    }
}
