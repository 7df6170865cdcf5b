namespace KReaBusinessLibraryV6.Assistants.Ecran3D
{
    /// <summary>
    /// Sous-assistant retenu pour la section d'un écran 3D.
    /// </summary>
    public enum EnumSelectedAssistantSectionEcran3D
    {
        ParoiMouleeIsotrope,
        ParoiMouleeAnisotrope,
        Palplanche
    }
}
