using System;
using System.Linq;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    /// <summary>
    /// Rideau de palplanches : une section choisie dans le catalogue (série et palplanche) donne
    /// l'EI, l'EA et le poids surfacique de l'écran par mètre.
    /// </summary>
    public class AssistantParoiRideauPalplanche : Assistant
    {
        /// <summary>
        /// Module d'Young de l'acier en kPa (210 GPa), celui de Pile.EI.
        /// </summary>
        private const double ModuleYoungAcier = 2.1e8;

        /// <summary>
        /// Masse volumique de l'acier en kg/m³.
        /// </summary>
        private const double MasseVolumiqueAcier = 7850.0;

        /// <summary>
        /// Passage d'une masse surfacique en kg/m² à un poids surfacique en kN/m².
        /// </summary>
        private const double KgParM2VersKNParM2 = 9.81e-3;

        #region Proprietes

        /// <summary>
        /// Série du catalogue dont la palplanche est tirée (null si aucune).
        /// </summary>
        public PileSerie SelectedSerie { get; set; }

        /// <summary>
        /// Palplanche choisie dans le catalogue (null si aucune).
        /// </summary>
        public Pile SelectedPile { get; set; }

        /// <summary>
        /// Produit d'inertie de l'écran par mètre, celui de la palplanche choisie ; vide sans palplanche.
        /// </summary>
        [XmlIgnore]
        public Data EI => GetEIValueFromSelectedPile();

        /// <summary>
        /// Rigidité axiale par mètre : E acier × section d'acier, la section étant tirée de la masse
        /// surfacique (kg/m²) de la palplanche. Vide sans palplanche ou sans masse.
        /// </summary>
        [XmlIgnore]
        public Data EA
        {
            get
            {
                Data data = new Data("EA", EnumDataType.Raideur, false);
                if (SelectedPile != null && !DataHelper.IsNullOrVoid(SelectedPile.Weight))
                {
                    // Steel area per metre = mass / density. Example: 118.4 kg/m² gives
                    // 0.01508 m²/m, so EA = 2.1e8 × 0.01508 ≈ 3.17e6.
                    data.Value = ModuleYoungAcier * SelectedPile.Weight.Value / MasseVolumiqueAcier;
                }
                return data;
            }
        }

        /// <summary>
        /// Poids surfacique de l'écran en kN/m², tiré de la masse surfacique (kg/m²) de la palplanche.
        /// Vide sans palplanche ou sans masse.
        /// </summary>
        [XmlIgnore]
        public Data PoidsSurfacique
        {
            get
            {
                Data data = new Data("PoidsSurfacique", EnumDataType.Pression, false);
                if (SelectedPile != null && !DataHelper.IsNullOrVoid(SelectedPile.Weight))
                {
                    // Example: 118.4 kg/m² gives 1.16 kN/m².
                    data.Value = SelectedPile.Weight.Value * KgParM2VersKNParM2;
                }
                return data;
            }
        }

        /// <summary>
        /// Vrai si la palplanche choisie est en U (famille AU, PU, GU...), seul cas où le facteur
        /// βd de réduction de l'inertie (EC3) s'applique.
        /// </summary>
        [XmlIgnore]
        public bool IsModificationBetaDAllowed
        {
            get
            {
                if (string.IsNullOrEmpty(SelectedPile?.NomSection))
                    return false;
                // The family is the run of letters before the first digit, e.g. "AU" in "AU 14".
                string famille = new string(SelectedPile.NomSection.Trim().TakeWhile(char.IsLetter).ToArray());
                return famille.EndsWith("U", StringComparison.OrdinalIgnoreCase);
            }
        }

        #endregion Proprietes

        #region Constructors

        public AssistantParoiRideauPalplanche()
        {
            SelectedSerie = null;
            SelectedPile = null;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Copie profonde : série et palplanche sont recréées, un null dans la source reste null.
        /// </summary>
        public void CopyFrom(AssistantParoiRideauPalplanche source)
        {
            if (source.SelectedSerie == null)
            {
                SelectedSerie = null;
            }
            else
            {
                SelectedSerie = new PileSerie();
                SelectedSerie.CopyFrom(source.SelectedSerie);
            }

            if (source.SelectedPile == null)
            {
                SelectedPile = null;
            }
            else
            {
                SelectedPile = new Pile();
                SelectedPile.CopyFrom(source.SelectedPile);
            }
        }

        /// <summary>
        /// Une palplanche doit être choisie.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            if (SelectedPile == null)
                AddError(null, "DefinitionEcranForm.NoPileSelected");

            return !HasError;
        }

        /// <summary>
        /// EI de la palplanche choisie (2,1 × inertie) ; vide, donc de valeur 0, sans palplanche.
        /// </summary>
        public Data GetEIValueFromSelectedPile()
        {
            return SelectedPile != null ? SelectedPile.EI : new Data("EI", EnumDataType.ProduitInertie, true);
        }

        /// <summary>
        /// Ligne d'impression : série, section et EI de la palplanche (textes vides sans choix).
        /// </summary>
        public LineToPrintWizardParoiPile GetLineToPrintWizard()
        {
            return new LineToPrintWizardParoiPile()
            {
                Type = SelectedSerie?.Nom ?? string.Empty,
                Section = SelectedPile?.NomSection ?? string.Empty,
                EI = new Data(EI),
            };
        }

        #endregion Methods
    }
}
