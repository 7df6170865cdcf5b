using KReaBusinessLibraryV6.ConvertibleData;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Vérification de l'équilibre de la butée dans le cas du mur en equilibre limite
    /// </summary>
    public class VerifDefButMEL
    {
        /// <summary>
        /// Position du point de calcul initial de la recherche de longueur de fiche
        /// </summary>
        public Data PointPressionNulle { get; set; }

        /// <summary>
        /// Point ou le moment gloablement appliqué sur le mur
        /// </summary>
        public Data PointMomentNul { get; set; }

        /// <summary>
        /// Longueur de fiche facteur de securité 1
        /// </summary>
        public Data FicheMinimale { get; set; }

        /// <summary>
        /// Longueur de fiche disponible
        /// </summary>
        public Data FicheDisponible { get; set; }

        /// <summary>
        /// Rapport entre fiche disponible et fiche minimale
        /// </summary>
        [XmlIgnore]
        public Data RapportF0Fb
        {
            get
            {
                // With no minimal embedment the ratio would divide by zero, so it is returned
                // without a value instead.
                if (FicheMinimale.Value == 0)
                {
                    return new Data("fb/f0", EnumDataType.SansUnite, false);
                }
                // Example: fb = 6 m and f0 = 4 m give fb/f0 = 1.5.
                double data = FicheDisponible.Value / FicheMinimale.Value;
                return new Data("fb/f0", data, EnumDataType.SansUnite, false);
            }
        }

        /// <summary>
        /// Points de transition contre-butée/prebutée
        /// </summary>
        public Data PointTransition { get; set; }

        /// <summary>
        /// Contrebutée nécessaire à l'équilibre
        /// </summary>
        public Data ContreButeeEquilibreEffortsHorizontaux { get; set; }

        /// <summary>
        /// Contrebutée mobilisable sur la longueur z_n (de transition entre contre-butée et pré-butée)
        /// </summary>
        public Data ContreButeeMobilisableZn { get; set; }

        /// <summary>
        /// Facteur de mobilisateur de la résultante de butée : A1 (2ème méthode de Blum)
        /// </summary>
        public Data FacteurMobilisation { get; set; }

        /// <summary>
        /// Indique si la 2ème méthode de Blum a pu aboutir ou non
        /// </summary>
        public bool MethodeDReussie { get; set; }

        /// <summary>
        /// z0, zc and zn are elevations and the two embedment lengths are distances. The two
        /// counter-resistance values are forces, and the mobilisation factor has no unit.
        /// </summary>
        public VerifDefButMEL()
        {
            PointPressionNulle = DataHelper.GetInitializedData(PointPressionNulle,
                "z0", EnumDataType.DistanceCote, false);
            PointMomentNul = DataHelper.GetInitializedData(PointMomentNul,
                "zc", EnumDataType.DistanceCote, false);
            PointTransition = DataHelper.GetInitializedData(PointTransition,
                "zn", EnumDataType.DistanceCote, false);
            ContreButeeEquilibreEffortsHorizontaux = DataHelper.GetInitializedData(ContreButeeEquilibreEffortsHorizontaux,
                "Ct,d", EnumDataType.Effort, true);
            ContreButeeMobilisableZn = DataHelper.GetInitializedData(ContreButeeMobilisableZn,
                "Cm,d", EnumDataType.Effort, true);
            FacteurMobilisation = DataHelper.GetInitializedData(FacteurMobilisation,
                "α", EnumDataType.SansUnite, false);
            FicheDisponible = DataHelper.GetInitializedData(FicheDisponible,
                "fb", EnumDataType.DistanceCote, false);
            FicheMinimale = DataHelper.GetInitializedData(FicheMinimale,
                "f0", EnumDataType.DistanceCote, false);
        }

        /// <summary>
        /// Indique que la fiche et la contrebutée du mur sont justifiés
        /// </summary>
        public bool EstJustifie
        {
            get
            {
                // The wall is justified only when both the embedment check and the
                // counter-resistance check pass.
                return EstJustifieHauteurFiche && EstJustifieContreButee;
            }
        }

        /// <summary>
        /// Indique que la fiche du mur est justifiée
        /// </summary>
        public bool EstJustifieHauteurFiche
        {
            get
            {
                // Without a zero-pressure point or a zero-moment point the embedment search has no
                // result, so the check fails whatever the lengths hold.
                if (PointPressionNulle.IsVoid || PointMomentNul.IsVoid) return false;

                // The available embedment must reach 1.2 times the minimal one. For example, with
                // f0 = 4 m, fb must be at least 4.8 m.
                return FicheDisponible.Value >= 1.2 * FicheMinimale.Value;
            }
        }

        /// <summary>
        /// Indique que la contrebutée du mur est justifiée
        /// </summary>
        public bool EstJustifieContreButee
        {
            get
            {
                // Equality passes: the counter-resistance mobilisable over z_n must be at least
                // the one needed for horizontal balance.
                return ContreButeeMobilisableZn.Value >= ContreButeeEquilibreEffortsHorizontaux.Value;
            }
        }
    }
}
