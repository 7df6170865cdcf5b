namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Résultats ELU d'un écran en console calculé en équilibre limite (MEL) : vérifications de la
    /// fiche et de la contre-butée, et de l'équilibre vertical.
    /// </summary>
    public class ResultatsELUMEL : ResultatsELU
    {
        public VerifDefButMEL VerifDefButMEL { get; set; }
        public VerifBilanVertMEL VerifBilanVertMEL { get; set; }

        public ResultatsELUMEL()
        {
            VerifDefButMEL = new VerifDefButMEL();
            VerifBilanVertMEL = new VerifBilanVertMEL();
        }
    }
}
