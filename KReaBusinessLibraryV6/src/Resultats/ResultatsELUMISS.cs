namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Résultats ELU d'un écran calculé en mur indépendant (MISS) : vérifications de la butée, de
    /// l'équilibre vertical et du massif d'ancrage (Kranz).
    /// </summary>
    public class ResultatsELUMISS : ResultatsELU
    {
        public VerifDefButMISS VerifDefButMISS { get; set; }
        public VerifBilanVertMISS VerifBilanVertMISS { get; set; }
        public VerifBilanKranz VerifBilanKranz { get; set; }

        public ResultatsELUMISS()
        {
            VerifDefButMISS = new VerifDefButMISS();
            VerifBilanVertMISS = new VerifBilanVertMISS();
            VerifBilanKranz = new VerifBilanKranz();
        }
    }
}
