namespace KReaBusinessLibraryV6.CasDeCharges
{
    /// <summary>
    /// Famille de cas de charges à laquelle les chargements combinables sont rattachés ; une
    /// famille est reconnue par son nom.
    /// </summary>
    public class Famille
    {
        public string Nom { get; set; }

        public Famille()
        {
            Nom = string.Empty;
        }
    }
}
