using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Représente une action de type modification du facteur BetaD.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EnumActions))]
    public class ActionModificationFacteurBetaD : KReaAction
    {
        /// <summary>
        /// Coefficient du Beta D.
        /// </summary>
        [DataMember]
        public Data CoefficientBetaD { get; set; }

        /// <summary>
        /// Constructeur de l'action de modification du facteur BetaD.
        /// </summary>
        /// <returns>
        /// Instance de l'Action de modification du facteur BetaD.
        /// </returns>
        public ActionModificationFacteurBetaD() { }

        /// <summary>
        /// Constructeur de l'action de modification du facteur BetaD.
        /// </summary>
        /// <param name="parentPhase">La phase parente dans laquelle se trouve l'action de modification du facteur BetaD de type Phase.</param>
        /// <returns>
        /// Instance de l'Action de modification du facteur BetaD.
        /// </returns>
        public ActionModificationFacteurBetaD(Phase parentPhase)
        {
            ParentPhase = parentPhase;

            TypeAction = EnumActions.ModificationFacteurBetaD;
            CoefficientBetaD = new Data("βd", EnumDataType.SansUnite);
            // With no configured βd values, the coefficient keeps the default value of Data.
            if (Configuration.BetaDValues.Length > 0)
            {
                CoefficientBetaD.Value = Configuration.BetaDValues[0];
            }
        }

        /// <summary>
        /// Convertit les données des actions en valeurs relatives ou absolues.
        /// </summary>
        /// <param name="refValue">Valeur de référence nécessaire pour la conversion.</param>
        public override void Transpose(double refValue)
        { }

        /// <summary>
        /// Fonction vérifiant la validité des données de l'action de modification du facteur BetaD.
        /// </summary>
        /// <returns>
        /// Résultat booléen vérifiant la validité des données de l'action de modification du facteur BetaD.
        /// </returns>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            // This action is rejected unless the wall properties allow βd modification. The format
            // check still runs afterwards.
            if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.AppliquerModificationFacteurBetaD)
                AddError(null, "ModificationFacteurBetaDPanel.TypeIncompatible");
            Data oBetaD = DataHelper.CheckDataFormat(CoefficientBetaD, ErrorMessages, "");
            if (!DataHelper.IsNullOrVoid(oBetaD))
            {
                CoefficientBetaD.CopyFrom(oBetaD);
            }
            return !HasError;
        }

        /// <summary>
        /// Fonction retournant la description de l'action de modification du facteur BetaD sous forme de liste de chaînes de caractères.
        /// </summary>
        /// <param name="forElu">Booléen indiquant s'il s'agit pour ELU ou non.</param>
        /// <returns>
        /// Liste de chaînes de caractères décrivant l'action de modification du facteur BetaD.
        /// </returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string>
            {
                string.Format("{0} ",                 Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()), LocalizedGroup.Controls]),
                string.Format("\t{0} {1}",
                Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CoefficientBetaD", GetType().Name.ToString()), LocalizedGroup.Controls],
                CoefficientBetaD.DisplayUnitAndValue)
            };
        }

        /// <summary>
        /// Fonction calculant la raideur après modification du facteur BetaD.
        /// </summary>
        /// <returns>
        /// Unité de donnée la raideur calculée après la modification du facteur BetaD.
        /// </returns>
        public Data GetNewRaideur()
        {
            // EI = section 0 EI × βd × (last stiffness percentage / 100). For example, 1000 × 0.5
            // × 80% gives 400, rounded to an integer.
            Data newRaideur = new Data("EI", EnumDataType.ProduitInertie, true);
            double coefficientPourcentageModification = 1.0;

            // On recherche une éventuelle action de modification de raideur...
            ActionModificationRaideurEcran lastModifActionRaideur = ParentPhase.ParentPhasage.ParentDonneesProjet.GetLastActionDutype<ActionModificationRaideurEcran>(EnumActions.ModificationRaideurEcran, EnumCoteParoi.Gauche, ParentPhase.IndexInOrderedPhaseList);
            if (lastModifActionRaideur != null)
                coefficientPourcentageModification = lastModifActionRaideur.PourcentageModification.Value / 100.0;

            // On calcule la valeur du nouveau produit d'inertie....
            newRaideur.Value = Math.Round(ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.Sections[0].ProduitInertieSection.Value * CoefficientBetaD.Value * coefficientPourcentageModification);

            return newRaideur;
        }

        /// <summary>
        /// This AMRetain action has no line in the legacy data files, so there is nothing to read.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            throw new NotSupportedException("Pas d'implémentation nécessaire");
        }

        /// <summary>
        /// Fonction retournant le nom de l'action par la localisation.
        /// </summary>
        /// <returns>
        /// Chaîne de caractères retournant la localisation du nom de l'action.
        /// </returns>
        public override string GetLocalizedActionName() { return TypeAction.LocalizedString(); }
    }
}
