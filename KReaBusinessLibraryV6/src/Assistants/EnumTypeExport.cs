namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Destination d'un export : image en mémoire, fichier Excel ou fichier image.
    /// </summary>
    public enum EnumTypeExport
    {
        ImgBuffer,
        ExcelFile,
        ImgFile
    }
}
