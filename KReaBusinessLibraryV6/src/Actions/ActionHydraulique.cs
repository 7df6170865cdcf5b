using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Linq;
using MessagePack;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Représente une action de type hydraulique.
    /// </summary>
    [DataContract]
    [KnownType(typeof(EnumActions))]
    public class ActionHydraulique : KReaAction
    {
        /// <summary>
        /// Niveau de la nappe.
        /// </summary>
        [DataMember]
        [Key(54)]
        public Data NiveauNappe { get; set; }

        /// <summary>
        /// Indique si l'on est en gradient hydraulique.
        /// </summary>
        public bool gradient;

        /// <summary>
        /// Liste des points hydraulique.
        /// </summary>
        private List<PointHydraulique> _pointsHydrauliques;

        /// <summary>
        /// Renseigne la liste des points hydraulique.
        /// </summary>
        /// <value>
        /// Liste des points hydraulique de type PointHydraulique.
        /// </value>
        [XmlIgnore]
        [IgnoreMember]
        public List<PointHydraulique> PointsHydrauliques
        {
            // Every read re-sorts the list by level and renumbers the points from 1, so the
            // numbers always follow the current order. When the action is not attached to a
            // project yet, the list is returned as stored.
            get
            {
                if (_pointsHydrauliques != null)
                {
                    if (ParentPhase?.ParentPhasage?.ParentDonneesProjet?.ParentProject != null)
                    {
                        // The sort works on the stored list itself, so a caller that holds the
                        // reference sees the new order too.
                        _pointsHydrauliques.Sort(delegate (PointHydraulique a, PointHydraulique b)
                        {
                            return PointHydraulique.ComparePointsByCote(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject, a, b);
                        });

                        int i = 1;
                        foreach (PointHydraulique pt in _pointsHydrauliques)
                        {
                            pt.Numero = i;
                            i += 1;
                        }
                    }
                }
                return _pointsHydrauliques;
            }
            // The setter stores the list as given and does not sort it; the next get will sort it.
            set { _pointsHydrauliques = value; }
        }

        /// <summary>
        /// Constructeur pour l'action hydraulique.
        /// </summary>
        /// <returns>
        /// Instance du ActionHydraulique.
        /// </returns>
        public ActionHydraulique() { }

        /// <summary>
        /// Constructeur pour l'action hydraulique.
        /// </summary>
        /// <param name="parentPhase">La phase parente de l'action hydraulique de type Phase.</param>
        /// <returns>
        /// Instance du ActionHydraulique.
        /// </returns>
        public ActionHydraulique(Phase parentPhase)
        {
            ParentPhase = parentPhase;

            TypeAction = EnumActions.ActionHydraulique;

            // Only the right side is checked as an alternative. If both sides already have a
            // hydraulic action, the new one still gets the right side and CheckIntegrity reports
            // that side as unavailable.
            if (ActionHelper.ExisteAction(parentPhase, EnumActions.ActionHydraulique, EnumCoteParoi.Gauche))
                this.CoteApplication = EnumCoteParoi.Droite;
            else
                this.CoteApplication = EnumCoteParoi.Gauche;

            gradient = false;

            // The list must exist before InitValues, because InitValues may add points to it or
            // replace it.
            PointsHydrauliques = new List<PointHydraulique>();

            NiveauNappe = new Data("zw", EnumDataType.DistanceCote);

            InitValues();
        }

        /// <summary>
        /// Convertit les données des actions en valeurs relatives ou absolues.
        /// </summary>
        /// <param name="refValue">Valeur de référence nécessaire pour la conversion.</param>
        public override void Transpose(double refValue)
        {
            NiveauNappe.Transpose(refValue);
            foreach (PointHydraulique pt in PointsHydrauliques)
                pt.Transpose(refValue);
        }

        /// <summary>
        /// Initialise les valeurs de la nappes.
        /// </summary>
        public void InitValues()
        {
            // This takes the most recent hydraulic action on the same side, so a new action starts
            // from the water state already in force. If there are no earlier actions at all, the
            // values stay as the constructor set them.
            List<KReaAction> oListeAction = ActionHelper.GetActionsFromInitialPhaseToPhase(EnumActions.ActionHydraulique, ParentPhase, true, false, true);
            bool trouve = false;
            if (oListeAction.Count > 0)
            {

                // On prend donc la dernière action de type hydraulique qui concerne le même côté.
                for (int i = oListeAction.Count - 1; i >= 0; i--)
                    if (!trouve)
                    {
                        ActionHydraulique oHydraulique = (ActionHydraulique)oListeAction[i];
                        // The check on the identifier skips this action itself, in case the phase
                        // already contains it.
                        if (oHydraulique.CoteApplication == this.CoteApplication && oHydraulique.Identifiant != this.Identifiant)
                        {
                            trouve = true;
                            NiveauNappe.Value = oHydraulique.NiveauNappe.Value;
                            gradient = oHydraulique.gradient;
                            if (gradient)
                            {
                                PointsHydrauliques = new List<PointHydraulique>();
                                foreach (PointHydraulique pt in oHydraulique.PointsHydrauliques)
                                {
                                    // Each point is rebuilt from its values, so editing these
                                    // points does not change the earlier action.
                                    PointsHydrauliques.Add(new PointHydraulique(pt.Niveau, pt.PotentielHydraulique, pt.PressionHydraulique));
                                }
                            }
                        }
                    }
                // Il n'a pas été trouvé d'action hydraulique du même côté : on revient au cas classique par défaut.
                if (!trouve)
                {
                    gradient = false;
                    // No earlier action on this side: fall back to the project's phreatic level
                    // without a gradient.
                    NiveauNappe.Value = ParentPhase.ParentPhasage.ParentDonneesProjet.NiveauPhreatique.Value;
                }
            }
        }


        /// <summary>
        /// Constructeur de copie pour ActionHydraulique.
        /// </summary>
        /// <param name="actionGradient">Action de Gradient de type ActionGradientHydraulique à partir de laquelle on initialise l'instance.</param>
        /// <returns>
        /// Instance du ActionHydraulique.
        /// </returns>
        public ActionHydraulique(KReaBusinessLibraryV6.Actions.Obsoletes.ActionGradientHydraulique actionGradient)
            : this(actionGradient.ParentPhase)
        {
            // A pressure stays 0 when the water level is not above its connection point.
            double valeur1 = 0;
            double valeur2 = 0;

            // Pressures come from depth × unit weight of water. For example, a level 3 above its
            // connection point with a unit weight of 10 gives 30.
            double poidsEauProjet = actionGradient.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.PoidsVolumiqueEau.Value;

            gradient = true;

            // The side is taken from the phase N excavation action and written back onto the old
            // gradient action, so both agree.
            CoteApplication = actionGradient.ActionExcavationEauPhaseN.CoteApplication;
            actionGradient.CoteApplication = actionGradient.ActionExcavationEauPhaseN.CoteApplication;
            NiveauNappe.Value = actionGradient.NiveauPhasePrecedente.Value;

            if (SoilHelper.Point1EstAuDessusDePoint2(actionGradient.NiveauPhasePrecedente,
                                                      actionGradient.NiveauPointRaccordPhasePrecedente, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                valeur1 = Math.Abs(actionGradient.NiveauPointRaccordPhasePrecedente.Value - actionGradient.NiveauPhasePrecedente.Value) * poidsEauProjet;
            }
            if (SoilHelper.Point1EstAuDessusDePoint2(actionGradient.NiveauPhaseActuelle,
                                                      actionGradient.NiveauPointRaccordPhaseActuelle, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                valeur2 = Math.Abs(actionGradient.NiveauPointRaccordPhaseActuelle.Value - actionGradient.NiveauPhaseActuelle.Value) * poidsEauProjet;
            }

            // The first point is the previous water level, with zero pressure. The next two are
            // the connection points, with the pressures computed above.
            PointsHydrauliques.Add(new PointHydraulique(actionGradient.NiveauPhasePrecedente.Value, 0, 0));
            PointsHydrauliques.Add(new PointHydraulique(actionGradient.NiveauPointRaccordPhasePrecedente.Value, 0, valeur1));
            PointsHydrauliques.Add(new PointHydraulique(actionGradient.NiveauPointRaccordPhaseActuelle.Value, 0, valeur2));

        }

        /// <summary>
        /// Fonction vérifiant la validité des données de l'action hydraulique.
        /// </summary>
        /// <returns>
        /// Résultat booléen vérifiant la validité des données de l'action hydraulique.
        /// </returns>
        public override bool CheckIntegrity()
        {
            bool vret = true;
            ErrorMessages.Clear();

            // A value that passes the format check is copied back, and then its level is checked
            // against the project.
            Data oData = DataHelper.CheckDataFormat(NiveauNappe, ErrorMessages, "");
            if (!DataHelper.IsNullOrVoid(oData))
            {
                NiveauNappe.CopyFrom(oData);
                if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.CheckNiveau(oData, out string message))
                {
                    AddError(NiveauNappe, message);
                    vret = false;
                }
            }
            if (gradient)
            {
                // Once vret is false, the && stops further point checks, but the loop still
                // renumbers every point.
                vret = vret && (PointsHydrauliques.Count > 0);
                int numero = 0;
                foreach (PointHydraulique pt in PointsHydrauliques)
                {
                    numero += 1;
                    pt.Numero = numero;
                    vret = vret && pt.CheckIntegrity(this);
                }
                // Gradient, il faut au moins deux points pour que ce soit bon.....
                if (PointsHydrauliques.Count < 2)
                {
                    AddError(null, "CommonErrors.DeuxPointsMini");
                    vret = false;
                }
            }
            // Only one hydraulic action per side is allowed in a phase. This action is passed so
            // that it does not count against itself.
            if (ActionHelper.ExisteAction(ParentPhase, EnumActions.ActionHydraulique, CoteApplication, this))
            {
                AddError(null, "CommonErrors.CoteApplicationNonDisponible");
                vret = false;
            }

            return vret;
        }

        /// <summary>
        /// Fonction permettant de vérifier si l'action hydraulique est identique à l'action passée en paramètre.
        /// </summary>
        /// <param name="action">Action à comparer à l'action hydraulique actuelle.</param>
        /// <returns>
        /// Résultat booléen permettant de vérifier si l'action hydraulique est identique à l'action passée en paramètre.
        /// </returns>
        public bool IsIdenticalTo(ActionHydraulique action)
        {
            if (NiveauNappe.Value != action.NiveauNappe.Value) return false;
            if (gradient != action.gradient) return false;
            // Without a gradient, only the level and the flag are compared, and any stored points
            // are ignored.
            if (!gradient) return true;

            // Gradient...
            if (PointsHydrauliques.Count != action.PointsHydrauliques.Count)
                return false;

            // Verif des points...
            for (int i = 0; i < PointsHydrauliques.Count; i++)
            {
                if (!PointsHydrauliques[i].IsIdenticalTo(action.PointsHydrauliques[i], ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.ModeDeDefinitionGradient))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Fonction retournant la description de l'action hydraulique sous forme de liste de chaînes de caractères.
        /// </summary>
        /// <param name="forElu">Booléen indiquant s'il s'agit pour ELU ou non.</param>
        /// <returns>
        /// Liste de chaînes de caractères décrivant l'action hydraulique.
        /// </returns>
        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> oListSynthese = new List<string>();
            oListSynthese.Add(string.Format("{0} {1}",
                                            Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()), LocalizedGroup.Controls],
                                            Project.Localizer[string.Format("KreaPrintSynthPhas.Action.{0}", CoteApplication), LocalizedGroup.Controls]));
            oListSynthese.Add(string.Format("\t{0} {1}",
                Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.zw", GetType().Name.ToString()), LocalizedGroup.Controls],
                NiveauNappe.DisplayUnitAndValue));
            if (gradient)
            {
                oListSynthese.Add(string.Format("\t{0} ",
                    Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Gradient", GetType().Name.ToString()), LocalizedGroup.Controls]));
                foreach (PointHydraulique pt in PointsHydrauliques)
                {
                    // The print mode shows either the hydraulic potential or the pressure for each
                    // point, depending on the project option.
                    if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.ModeDeDefinitionGradient == Obsoletes.ActionGradientHydraulique.EnumModeGradient.Potentiels)
                    {
                        oListSynthese.Add(string.Format("\t{0} {1}\t{2} {3}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.GradientZpt", GetType().Name.ToString()), LocalizedGroup.Controls],
                            pt.Niveau.DisplayUnitAndValue,
                            Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.GradientZwpt", GetType().Name.ToString()), LocalizedGroup.Controls],
                            pt.PotentielHydraulique.DisplayUnitAndValue));
                    }
                    else
                    {
                        oListSynthese.Add(string.Format("\t{0} {1}\t{2} {3}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.GradientZpt", GetType().Name.ToString()), LocalizedGroup.Controls],
                            pt.Niveau.DisplayUnitAndValue,
                            Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.GradientUwpt", GetType().Name.ToString()), LocalizedGroup.Controls],
                            pt.PressionHydraulique.DisplayUnitAndValue));
                    }
                }
            }

            return oListSynthese;
        }

        /// <summary>
        /// This action replaced the legacy hydraulic gradient (ActionGradientHydraulique, which reads its own line) and has no line in the legacy data files, so there is nothing to read.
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
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
