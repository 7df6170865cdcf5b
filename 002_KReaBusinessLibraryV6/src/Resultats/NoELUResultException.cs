using System;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Levée quand les résultats ELU attendus d'un calcul sont absents.
    /// </summary>
    public class NoELUResultException : Exception
    {
        public NoELUResultException(string message = null) : base(message)
        {
        }
    }
}
