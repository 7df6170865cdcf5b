/*
 * Holds a read-only pair of start and end phases; Name labels the pair from the two phases' tab
 * names.
 */
using System;

namespace KReaBusinessLibraryV6.Helpers;

public class Enveloppe
{
    public Phase Start { get; }

    public Phase End { get; }
    /// <summary>
    /// Constructeur sans paramètre pour compatibilité avec Sérialisation XML
    /// </summary>
    [Obsolete("Constructeur sans paramètre pour compatibilité avec Sérialisation XML",true)]
    public Enveloppe()
    {
    }

    public Enveloppe(Phase start, Phase end)
    {
        Start = start;
        End = end;
    }
    
    /// <summary>
    /// Rebuilt on each read, e.g. tab names "P1" and "P4" give "P1 - P4".
    /// </summary>
    public string Name => Start.NomPhasePourOnglet + " - " + End.NomPhasePourOnglet;
}
