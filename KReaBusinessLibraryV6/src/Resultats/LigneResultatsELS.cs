using System;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Une ligne de résultats ELS (valeurs caractéristiques) de l'écran à un niveau donné.
    /// </summary>
    public class LigneResultatsELS
    {
        /// <summary>
        /// Colonnes de résultats lisibles par GetDataColonne. Les colonnes ELU ne sont tenues que
        /// par LigneResultatsELU.
        /// </summary>
        public enum EnumColonnesResultats
        {
            Deplacement,
            ValeurCaracteristiqueMomentFlechissant,
            ValeurCaracteristiqueEffortTranchant,
            ValeurCaracteristiqueEffortNormal,
            ValeurCaracteristiquePressionHorizontaleGauche,
            ValeurCaracteristiquePressionEauGauche,
            ValeurCaracteristiquePousseeMobilisableGauche,
            ValeurCaracteristiqueButeeMobilisableGauche,
            /// <summary>Butée mobilisable côté amont (gauche), signée comme tracée (négative).</summary>
            MaxAmont,
            /// <summary>Poussée mobilisable côté amont (gauche), signée comme tracée (négative).</summary>
            MinAmont,
            /// <summary>Butée mobilisable côté aval (droite).</summary>
            MaxAval,
            /// <summary>Poussée mobilisable côté aval (droite).</summary>
            MinAval,
            /// <summary>Pressions des terres et de l'eau des deux côtés empilées : droite moins gauche.</summary>
            ValeurStacked,
            ValeurCalculMomentFlechissant,
            ValeurCalculEffortTranchant,
            ValeurCalculEffortNormal,
            ValeurCalculEffortDeVoute,
            ValeurCalculPressionDifferentielle,
            PressionVerticaleTerresCotePoussee,
            PressionVerticaleTerresCoteButee,
            EffortVerticalTirants,
            EffortVerticalForcesLineaires,
            MMissMEL,
            NMissMEL,
            VMissMEL
        }

        /// <summary>
        /// Choix entre le moment fléchissant et l'effort de voûte pour un affichage.
        /// </summary>
        public enum EnumMomentEffortDeVoute
        {
            MomentFlechissant,
            EffortDeVoute
        }

        /// <summary>
        /// Choix entre l'effort tranchant et l'effort normal pour un affichage.
        /// </summary>
        public enum EnumEffortTranchantEffortNormal
        {
            EffortTranchant,
            EffortNormal
        }

        /// <summary>
        /// Choix entre les pressions des terres et les pressions de l'eau pour un affichage.
        /// </summary>
        public enum EnumPressionTerreEau
        {
            PressionTerre,
            PressionEau
        }

        /// <summary>
        /// Choix entre les résultats de l'écran et ceux d'un buton.
        /// </summary>
        public enum EnumWallStrutResultsType
        {
            Wall,
            Strut
        }

        #region Valeurs

        public Data Niveau { get; set; }
        public Data Rotation { get; set; }
        public Data Deplacement { get; set; }
        public Data ValeurCaracteristiqueMomentFlechissant { get; set; }
        public Data ValeurCaracteristiqueEffortTranchant { get; set; }
        public Data ValeurCaracteristiqueEffortNormal { get; set; }
        public Data ValeurCaracteristiqueEffortDeVoute { get; set; }
        public EnumEtatSol EtatSolGauche { get; set; }
        public EnumEtatSol EtatSolDroite { get; set; }
        public Data ValeurCaracteristiquePressionHorizontaleGauche { get; set; }
        public Data ValeurCaracteristiquePressionHorizontaleDroite { get; set; }
        public Data ValeurCaracteristiquePressionEauGauche { get; set; }
        public Data ValeurCaracteristiquePressionEauDroite { get; set; }
        public Data ValeurCaracteristiquePousseeMobilisableGauche { get; set; }
        public Data ValeurCaracteristiquePousseeMobilisableDroite { get; set; }
        public Data ValeurCaracteristiqueButeeMobilisableGauche { get; set; }
        public Data ValeurCaracteristiqueButeeMobilisableDroite { get; set; }
        public Data ValeurCaracteristiquePressionVerticaleGauche { get; set; }
        public Data ValeurCaracteristiquePressionVerticaleDroite { get; set; }
        /// <summary>
        /// Pression totale (terres et eau) à droite moins celle à gauche.
        /// </summary>
        public Data ValeurCaracteristiquePressionDifferentielle { get; set; }
        public Data PressionInitialeTerresGauche { get; set; }
        public Data PressionInitialeTerresDroite { get; set; }

        #endregion

        /// <summary>
        /// Crée une ligne dont toutes les valeurs existent, sans valeur, et dont l'état des sols
        /// n'est pas renseigné.
        /// </summary>
        public LigneResultatsELS()
        {
            Niveau = DataHelper.GetInitializedData(Niveau, "z", EnumDataType.DistanceCote, false);
            Rotation = DataHelper.GetInitializedData(Rotation, "r", EnumDataType.Rotation, false);
            Deplacement = DataHelper.GetInitializedData(Deplacement, "d", EnumDataType.PetiteDistance, false);
            ValeurCaracteristiqueMomentFlechissant = DataHelper.GetInitializedData(ValeurCaracteristiqueMomentFlechissant, "M,k", EnumDataType.Moment, true);
            ValeurCaracteristiqueEffortTranchant = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortTranchant, "V,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueEffortNormal = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortNormal, "Vn,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueEffortDeVoute = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortDeVoute, "Vf,k", EnumDataType.PoidsSurfacique, false);
            EtatSolGauche = EnumEtatSol.NotSet;
            EtatSolDroite = EnumEtatSol.NotSet;
            ValeurCaracteristiquePressionHorizontaleGauche = DataHelper.GetInitializedData(ValeurCaracteristiquePressionHorizontaleGauche, "ph,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionHorizontaleDroite = DataHelper.GetInitializedData(ValeurCaracteristiquePressionHorizontaleDroite, "ph,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionEauGauche = DataHelper.GetInitializedData(ValeurCaracteristiquePressionEauGauche, "u,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionEauDroite = DataHelper.GetInitializedData(ValeurCaracteristiquePressionEauDroite, "u,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePousseeMobilisableGauche = DataHelper.GetInitializedData(ValeurCaracteristiquePousseeMobilisableGauche, "pa,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePousseeMobilisableDroite = DataHelper.GetInitializedData(ValeurCaracteristiquePousseeMobilisableDroite, "pa,k", EnumDataType.Pression, true);
            ValeurCaracteristiqueButeeMobilisableGauche = DataHelper.GetInitializedData(ValeurCaracteristiqueButeeMobilisableGauche, "pb,k", EnumDataType.Pression, true);
            ValeurCaracteristiqueButeeMobilisableDroite = DataHelper.GetInitializedData(ValeurCaracteristiqueButeeMobilisableDroite, "pb,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionVerticaleGauche = DataHelper.GetInitializedData(ValeurCaracteristiquePressionVerticaleGauche, "σv’,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionVerticaleDroite = DataHelper.GetInitializedData(ValeurCaracteristiquePressionVerticaleDroite, "σv’,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionDifferentielle = DataHelper.GetInitializedData(ValeurCaracteristiquePressionDifferentielle, "Pd,k", EnumDataType.Pression, true);
            PressionInitialeTerresGauche = DataHelper.GetInitializedData(PressionInitialeTerresGauche, "p0", EnumDataType.Pression, true);
            PressionInitialeTerresDroite = DataHelper.GetInitializedData(PressionInitialeTerresDroite, "p0", EnumDataType.Pression, true);
        }

        /// <summary>
        /// Ligne lue dans le fichier de résultats ELS, dans l'ordre de ses colonnes : niveau,
        /// rotation, déplacement, M, V, états des sols gauche et droite (codes), puis par côté
        /// (gauche, droite) pressions des terres, de l'eau, poussée et butée mobilisables,
        /// contraintes verticales, enfin effort de voûte, pressions initiales et effort normal.
        /// La pression différentielle est déduite des pressions des terres et de l'eau.
        /// </summary>
        public LigneResultatsELS(double z, double rotation, double deplacement, double moment, double effortTranchant,
            int etatSolGauche, int etatSolDroite, double phG, double phD, double uG, double uD, double paG, double paD,
            double pbG, double pbD, double sigvG, double sigvD, double effortDeVoute, double p0G, double p0D, double effortNormal)
            : this()
        {
            Niveau.Value = z;
            Rotation.Value = rotation;
            Deplacement.Value = deplacement;
            ValeurCaracteristiqueMomentFlechissant.Value = moment;
            ValeurCaracteristiqueEffortTranchant.Value = effortTranchant;
            EtatSolGauche = GetEtatFromInt(etatSolGauche);
            EtatSolDroite = GetEtatFromInt(etatSolDroite);
            ValeurCaracteristiquePressionHorizontaleGauche.Value = phG;
            ValeurCaracteristiquePressionHorizontaleDroite.Value = phD;
            ValeurCaracteristiquePressionEauGauche.Value = uG;
            ValeurCaracteristiquePressionEauDroite.Value = uD;
            ValeurCaracteristiquePousseeMobilisableGauche.Value = paG;
            ValeurCaracteristiquePousseeMobilisableDroite.Value = paD;
            ValeurCaracteristiqueButeeMobilisableGauche.Value = pbG;
            ValeurCaracteristiqueButeeMobilisableDroite.Value = pbD;
            ValeurCaracteristiquePressionVerticaleGauche.Value = sigvG;
            ValeurCaracteristiquePressionVerticaleDroite.Value = sigvD;
            ValeurCaracteristiqueEffortDeVoute.Value = effortDeVoute;
            PressionInitialeTerresGauche.Value = p0G;
            PressionInitialeTerresDroite.Value = p0D;
            ValeurCaracteristiqueEffortNormal.Value = effortNormal;
            // Exemple : terres 30 et eau 10 à droite, terres 20 et eau 10 à gauche donnent 10.
            ValeurCaracteristiquePressionDifferentielle.Value = (phD + uD) - (phG + uG);
        }

        /// <summary>
        /// Convertit le code d'état du sol lu dans les fichiers de résultats. Un code inconnu donne
        /// NotSet.
        /// </summary>
        public static EnumEtatSol GetEtatFromInt(int etat)
        {
            return Enum.IsDefined(typeof(EnumEtatSol), etat) ? (EnumEtatSol)etat : EnumEtatSol.NotSet;
        }

        /// <summary>
        /// Renvoie la valeur de la colonne : l'instance portée par la ligne pour les colonnes
        /// stockées, une valeur calculée pour MaxAmont, MinAmont, MaxAval, MinAval et ValeurStacked.
        /// Une colonne ELU lève ArgumentOutOfRangeException sur une ligne ELS.
        /// </summary>
        public virtual Data GetDataColonne(EnumColonnesResultats colonne)
        {
            switch (colonne)
            {
                case EnumColonnesResultats.MaxAmont:
                    return GetPressionTracee(-ValeurCaracteristiqueButeeMobilisableGauche.Value);
                case EnumColonnesResultats.MinAmont:
                    return GetPressionTracee(-ValeurCaracteristiquePousseeMobilisableGauche.Value);
                case EnumColonnesResultats.MaxAval:
                    return GetPressionTracee(ValeurCaracteristiqueButeeMobilisableDroite.Value);
                case EnumColonnesResultats.MinAval:
                    return GetPressionTracee(ValeurCaracteristiquePousseeMobilisableDroite.Value);
                case EnumColonnesResultats.ValeurStacked:
                    return GetPressionTracee(ValeurCaracteristiquePressionHorizontaleDroite.Value + ValeurCaracteristiquePressionEauDroite.Value
                                             - ValeurCaracteristiquePressionHorizontaleGauche.Value - ValeurCaracteristiquePressionEauGauche.Value);
                default:
                    return GetDataStockee(colonne);
            }
        }

        /// <summary>
        /// Ecrit la valeur numérique dans la colonne stockée. Une colonne calculée ou ELU lève
        /// ArgumentOutOfRangeException.
        /// </summary>
        public virtual void SetDataColonne(EnumColonnesResultats colonne, Data valeur)
        {
            GetDataStockee(colonne).Value = valeur.Value;
        }

        /// <summary>
        /// Recopie les valeurs de la source dans les instances de cette ligne, qui restent les
        /// mêmes objets.
        /// </summary>
        public virtual void CopyFrom(LigneResultatsELS source)
        {
            Niveau.CopyFrom(source.Niveau);
            Rotation.CopyFrom(source.Rotation);
            Deplacement.CopyFrom(source.Deplacement);
            ValeurCaracteristiqueMomentFlechissant.CopyFrom(source.ValeurCaracteristiqueMomentFlechissant);
            ValeurCaracteristiqueEffortTranchant.CopyFrom(source.ValeurCaracteristiqueEffortTranchant);
            ValeurCaracteristiqueEffortNormal.CopyFrom(source.ValeurCaracteristiqueEffortNormal);
            ValeurCaracteristiqueEffortDeVoute.CopyFrom(source.ValeurCaracteristiqueEffortDeVoute);
            EtatSolGauche = source.EtatSolGauche;
            EtatSolDroite = source.EtatSolDroite;
            ValeurCaracteristiquePressionHorizontaleGauche.CopyFrom(source.ValeurCaracteristiquePressionHorizontaleGauche);
            ValeurCaracteristiquePressionHorizontaleDroite.CopyFrom(source.ValeurCaracteristiquePressionHorizontaleDroite);
            ValeurCaracteristiquePressionEauGauche.CopyFrom(source.ValeurCaracteristiquePressionEauGauche);
            ValeurCaracteristiquePressionEauDroite.CopyFrom(source.ValeurCaracteristiquePressionEauDroite);
            ValeurCaracteristiquePousseeMobilisableGauche.CopyFrom(source.ValeurCaracteristiquePousseeMobilisableGauche);
            ValeurCaracteristiquePousseeMobilisableDroite.CopyFrom(source.ValeurCaracteristiquePousseeMobilisableDroite);
            ValeurCaracteristiqueButeeMobilisableGauche.CopyFrom(source.ValeurCaracteristiqueButeeMobilisableGauche);
            ValeurCaracteristiqueButeeMobilisableDroite.CopyFrom(source.ValeurCaracteristiqueButeeMobilisableDroite);
            ValeurCaracteristiquePressionVerticaleGauche.CopyFrom(source.ValeurCaracteristiquePressionVerticaleGauche);
            ValeurCaracteristiquePressionVerticaleDroite.CopyFrom(source.ValeurCaracteristiquePressionVerticaleDroite);
            ValeurCaracteristiquePressionDifferentielle.CopyFrom(source.ValeurCaracteristiquePressionDifferentielle);
            PressionInitialeTerresGauche.CopyFrom(source.PressionInitialeTerresGauche);
            PressionInitialeTerresDroite.CopyFrom(source.PressionInitialeTerresDroite);
        }

        private Data GetDataStockee(EnumColonnesResultats colonne)
        {
            switch (colonne)
            {
                case EnumColonnesResultats.Deplacement:
                    return Deplacement;
                case EnumColonnesResultats.ValeurCaracteristiqueMomentFlechissant:
                    return ValeurCaracteristiqueMomentFlechissant;
                case EnumColonnesResultats.ValeurCaracteristiqueEffortTranchant:
                    return ValeurCaracteristiqueEffortTranchant;
                case EnumColonnesResultats.ValeurCaracteristiqueEffortNormal:
                    return ValeurCaracteristiqueEffortNormal;
                case EnumColonnesResultats.ValeurCaracteristiquePressionHorizontaleGauche:
                    return ValeurCaracteristiquePressionHorizontaleGauche;
                case EnumColonnesResultats.ValeurCaracteristiquePressionEauGauche:
                    return ValeurCaracteristiquePressionEauGauche;
                case EnumColonnesResultats.ValeurCaracteristiquePousseeMobilisableGauche:
                    return ValeurCaracteristiquePousseeMobilisableGauche;
                case EnumColonnesResultats.ValeurCaracteristiqueButeeMobilisableGauche:
                    return ValeurCaracteristiqueButeeMobilisableGauche;
                default:
                    throw new ArgumentOutOfRangeException(nameof(colonne), colonne, null);
            }
        }

        private static Data GetPressionTracee(double valeur)
        {
            return new Data("p,k", valeur, EnumDataType.Pression, true);
        }
    }
}
