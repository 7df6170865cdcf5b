using System.Collections.Generic;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Plaque horizontale d'un projet 3D (dalle, radier) telle que le mailleur la lit.
    /// </summary>
    public interface IPlateAction
    {
        /// <summary>Niveau de base de la plaque.</summary>
        double Z { get; }

        /// <summary>Module d'Young de la plaque.</summary>
        double ModuleYoung { get; }

        /// <summary>Coefficient de Poisson de la plaque.</summary>
        double CoefficientPoisson { get; }

        /// <summary>Epaisseur de la plaque.</summary>
        double Epaisseur { get; }

        /// <summary>Température de la plaque.</summary>
        double Temperature { get; }

        /// <summary>Poids surfacique de la plaque.</summary>
        double PoidsSurfacique { get; }

        /// <summary>Activation, désactivation ou modification.</summary>
        EnumActiverDesactiver TypeActivation { get; }

        /// <summary>Condition de bord de la plaque.</summary>
        EnumConditionBord ConditionBord { get; }

        /// <summary>Indice du sol de base (0 : aucun, 1 : la plaque repose sur le sol).</summary>
        int SolBase { get; }

        /// <summary>Coefficient de dilatation thermique de la plaque.</summary>
        Data CoefficientDilatationThermique { get; }

        /// <summary>Indique si la plaque contient des trémies.</summary>
        bool ContientTremis { get; }

        /// <summary>Trémies de la plaque.</summary>
        List<Tremie> Tremies { get; }
    }
}
