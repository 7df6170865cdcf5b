using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using System;

namespace KReaBusinessLibraryV6.Helpers;

public static class SoilHelper
{

    /// <summary>
    /// Vérifie si le point1 est en dessous du point2 en fonction du sens défini dans le projet.
    /// </summary>
    public static bool Point1EstEnDessousDePoint2(this Data point1, Data point2, EnumTypeProjetCotesProfondeurs sensDefinitionProjet)
    {
        // In depth mode larger values are lower, so the comparison is reversed compared with
        // elevation mode.
        if (sensDefinitionProjet == EnumTypeProjetCotesProfondeurs.Profondeurs)
        {
            return point1.Value > point2.Value;
        }
        else
        {
            return point1.Value < point2.Value;
        }
    }

    /// <summary>
    /// Vérifie si le point1 est au dessus du point2 en fonction du sens défini dans le projet.
    /// </summary>
    public static bool Point1EstAuDessusDePoint2(this Data point1, Data point2, EnumTypeProjetCotesProfondeurs sensDefinitionProjet)
    {
        if (sensDefinitionProjet == EnumTypeProjetCotesProfondeurs.Profondeurs)
        {
            return point1.Value < point2.Value;
        }
        else
        {
            return point1.Value > point2.Value;
        }
    }

    /// <summary>
    /// Vérifie si le point1 est en dessous ou au même niveau que le point2 en fonction du sens défini dans le projet.
    /// </summary>
    public static bool Point1EstEnDessousOuMemeNiveauQuePoint2(this Data point1, Data point2, EnumTypeProjetCotesProfondeurs sensDefinitionProjet)
    {
        // Values within 1e-6 count as the same level, before any directional test is made.
        if (Math.Abs(point1.Value - point2.Value) < 0.000001)
        {
            return true;
        }
        return Point1EstEnDessousDePoint2(point1, point2, sensDefinitionProjet);
    }

    /// <summary>
    /// Vérifie si le point1 est au dessus ou au même niveau que le point2 en fonction du sens défini dans le projet.
    /// </summary>
    public static bool Point1EstAuDessusOuMemeNiveauQuePoint2(this Data point1, Data point2, EnumTypeProjetCotesProfondeurs sensDefinitionProjet)
    {
        if (Math.Abs(point1.Value - point2.Value) < 0.000001)
        {
            return true;
        }
        return Point1EstAuDessusDePoint2(point1, point2, sensDefinitionProjet);
    }

    /// <summary>
    /// Calcule l'indice de zone du sol pour un écran donné (avant ou arrière) basé sur la position de l'écran
    /// par rapport aux limites de la zone sol de calcul automatique
    /// </summary>
    /// <param name="coteParoi">Le côté de la paroi (avant ou arrière)</param>
    /// <param name="numeroEcran">Le numéro de l'écran</param>
    /// <param name="wallCount">La longueur de la liste d'écran de la provenance</param>
    /// <returns>L'indice de zone du sol correspondant</returns>
    public static int GetIndexZone(EnumCoteParoi coteParoi, int numeroEcran, int wallCount)
    {
        // Cas spécial : aucun écran avant (index 0) - retourner -1
        if (numeroEcran == 0)
        {
            // Wall number 0 means no wall and maps to -1, whichever side is given.
            return -1;
        }

        // Mapping selon le côté de la paroi
        return coteParoi == EnumCoteParoi.Avant
            ? numeroEcran
            : wallCount + numeroEcran;
    }
}
