namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    /// <summary>
    /// Module d'Young prédéfini d'un écran ou de pieux (béton selon la durée, ou acier), ou saisi.
    /// </summary>
    public enum EnumCaracteristiquesEcranPieuxBeton
    {
        Personnalise,
        BetonALongTerme10GPa,
        BetonACourtTerme20GPa,
        BetonInstantane30GPa,
        Acier210GPa
    }
}
