using KReaBusinessLibraryV6.Assistants;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Localization;
using System.Collections.Generic;
using System.Xml.Serialization;
using static KReaBusinessLibraryV6.Configuration;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionAncrageLiaison : ActionDesactivable
    {
        #region constants

        /// <summary>
        /// This is the upper bound on anchors or links that can be active at once in a project.
        /// </summary>
        public const int MaxActiveAncrageLiaisonInProject = 100;

        #endregion

        #region properties

        public enum EnumTypeAncrageLiaison
        {
            /// <summary>
            /// Tirant d'ancrage
            /// </summary>
            Tirant,
            /// <summary>
            /// Buton
            /// </summary>
            Buton
        }

        public EnumTypeAncrageLiaison TypeLiaison { get; set; }

        /// <summary>
        /// Niveau de l'Ancrage ou de la Liaison sur l'écran 1
        /// </summary>
        public Data NiveauAncrageEcran1 { get; set; }

        /// <summary>
        /// Niveau de l'Ancrage ou de la Liaison sur l'écran 2
        /// Dans le cas où l'ancrage ou la liaison n'a pas lieu, ce paramètre
        /// possède la valeur NaN pour tout le phasage
        /// </summary>
        public Data NiveauAncrageEcran2 { get; set; }

        /// <summary>
        /// Raideur de l'ancrage ou de la liaison
        /// </summary>
        public Data Raideur { get; set; }

        /// <summary>
        /// Longueur utile de l'ancrage
        /// </summary>
        public Data LongueurUtile { get; set; }

        /// <summary>
        /// Longueur
        /// </summary>
        [XmlIgnore()]
        public Data Longueur
        {
            // This is derived on each read from the double-wall project options and is not
            // serialized, so it always follows the current wall distance.
            get { return new Data(((ProjectOptionsDoubleEcran)(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions)).DistanceEntreEcrans); }
        }

        public EnumModeTravail ModeTravailUnilateral { get; set; }

        public Data Precontrainte { get; set; }

        public Data EffortMinimal { get; set; }

        public Data EffortMaximal { get; set; }

        public bool OptionElastoplastique { get; set; } 
        public bool TravailEnTraction { get; set; }

        public bool TravailEnCompression { get; set; }

        public bool ChangePrecontrainte { get; set; }

        /// <summary>
        /// Données récupérées par l'assistant d'ajout d'ancrage ou de liaison
        /// </summary>
        public AssistantAncrageLiaison AssistantAncrageLiaison { get; set; }
        #endregion

        #region member functions

        /// <summary>
        /// Angle de l'ancrage ou de la liaison (en °) : arctang(L12/|zab - zaa|)
        /// </summary>
        /// <returns>Angle (°)</returns>
        [XmlIgnore()]
        public Data Angle
        {
            get
            {
                // The result starts without a value and is only filled when both levels and the
                // distance are usable.
                Data oRes = new Data("α", EnumDataType.Angle, false);

                if (!DataHelper.IsNullOrVoid(NiveauAncrageEcran1) && !DataHelper.IsNullOrVoid(NiveauAncrageEcran2) && !DataHelper.IsNullOrVoid(Longueur))
                {
                    // The absolute level difference makes the angle independent of which wall is
                    // higher. For example, zaa = -2 and zab = -5 with a wall distance of 3 give
                    // atan(3 / 3) = 45°.
                    double dZab_Zaa = System.Math.Abs(NiveauAncrageEcran1.Value - NiveauAncrageEcran2.Value);
                    double dL = Longueur.Value;
                    // A zero distance between walls would divide by zero, so the angle is then
                    // left without a value.
                    if (dL != 0)
                    {
                        double dAngle = Tools.RadiansToDegrees(System.Math.Atan(dZab_Zaa / dL));
                        // A NaN level gives a NaN angle, and that is not stored, so the result
                        // stays without a value.
                        if (!System.Double.IsNaN(dAngle))
                        {
                            oRes.Value = dAngle;
                        }
                    }
                }
                return oRes;
            }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public ActionAncrageLiaison()
        {
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="parentPhase"></param>
        public ActionAncrageLiaison(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            TypeActivation = EnumActiverDesactiver.Activer;
            TypeAction = EnumActions.AncrageLiaison;
            TypeLiaison = EnumTypeAncrageLiaison.Tirant;
            ModeTravailUnilateral = EnumModeTravail.Unilateral;
            OptionElastoplastique = false;
            InitDataMembers();
        }

        /// <summary>
        /// This fills in symbols and units for each value, so it is called both from the
        /// constructor and at the start of CheckIntegrity to rebuild objects that were deserialized
        /// or left null.
        /// </summary>
        private void InitDataMembers()
        {
            NiveauAncrageEcran1 = DataHelper.GetInitializedData(NiveauAncrageEcran1, "zaa", EnumDataType.DistanceCote);
            NiveauAncrageEcran2 = DataHelper.GetInitializedData(NiveauAncrageEcran2, "zab", EnumDataType.DistanceCote);
            Raideur = DataHelper.GetInitializedData(Raideur, "K", EnumDataType.Raideur, true);
            EffortMinimal = DataHelper.GetInitializedData(EffortMinimal, "Fmin", EnumDataType.Effort, true);
            EffortMaximal = DataHelper.GetInitializedData(EffortMaximal, "Fmax", EnumDataType.Effort, true);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort, true);
        }

        /// <summary>
        /// On calcule les cotes Zaa ou Zab lors du changement d'ecran du projet.
        /// </summary>
        public void InverseCotes()
        {
            // The swap runs only when this action belongs to the project's first data set; for any
            // other data set the levels are left unchanged.
            if (ParentPhase.ParentPhasage.ParentDonneesProjet.Equals(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet1))
            {
                Data dTemp = NiveauAncrageEcran2;
                // Both levels are read into locals before any write, because dTemp refers to the
                // same object as NiveauAncrageEcran2, so writing first would lose the value needed
                // for the swap.
                double dZaaTemp = NiveauAncrageEcran1.Value;
                double dZabTemp = NiveauAncrageEcran2.Value;
                dTemp.Value = dZaaTemp;
                NiveauAncrageEcran1.Value = dZabTemp;
            }
        }

        /// <summary>
        /// Méthode vérifiant la validité des données membre des classes dérivées
        /// de TreeNodeDataBase, notamment en termes de format des données
        /// </summary>
        /// <returns>
        /// True : Toutes les données membre de la classe sont vérifiées, 
        /// False : Un ou plusieurs données membre de la classe ne sont pas valides.
        /// </returns>
        public override bool CheckIntegrity()
        {
            // On met à jour les dico de d'unités des données
            InitDataMembers();

            // Initialisation de la liste des messages d'erreur
            ErrorMessages.Clear();

            // A modification (neither Activer nor Desactiver) first inherits the geometry and
            // working mode from the original action, then runs the same stiffness, prestress and
            // force checks as an activation.
            if (TypeActivation != EnumActiverDesactiver.Desactiver)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // On vérifie le niveau de l'ancrage / liaison sur l'écran 1
                    Data zaaEcran1Check = DataHelper.CheckDataFormat(NiveauAncrageEcran1, ErrorMessages);
                    Data zabEcran2Check = DataHelper.CheckDataFormat(NiveauAncrageEcran2, ErrorMessages);

                    if (!DataHelper.IsNullOrVoid(zaaEcran1Check))
                    {
                        NiveauAncrageEcran1.CopyFrom(zaaEcran1Check);

                        // On vérifie que la cote de l'ancrage ou de la liaison se trouve à l'intérieur du rideau
                        // Le rideau peut-être modifié jusqu'à cette phase (inclue)
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet1.IsCoteOnEcran(zaaEcran1Check, ParentPhase.IndexInOrderedPhaseList, true))
                        {
                            AddError(NiveauAncrageEcran1, "AncrageLiaisonPanel.ZaaHorsEcran");
                        }
                    }
                    if (!DataHelper.IsNullOrVoid(zabEcran2Check))
                    {
                        NiveauAncrageEcran2.CopyFrom(zabEcran2Check);
                        // On vérifie que la cote de l'ancrage ou de la liaison se trouve à l'intérieur du rideau
                        // Le rideau peut-être modifié jusqu'à cette phase (inclue)
                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.DonneesProjet2.IsCoteOnEcran(zabEcran2Check, ParentPhase.IndexInOrderedPhaseList, true))
                        {
                            AddError(NiveauAncrageEcran2, "AncrageLiaisonPanel.ZabHorsEcran");
                        }
                    }
                }
                else if (ActionCible != null && ActionOriginelle != null)
                {
                    // Levels, type and working mode cannot be changed by a modification; they are
                    // always copied back from the original action.
                    ActionAncrageLiaison oAncrageLiaisonOriginelle = (ActionAncrageLiaison)ActionOriginelle;
                    TypeLiaison = oAncrageLiaisonOriginelle.TypeLiaison;
                    NiveauAncrageEcran1.CopyFrom(oAncrageLiaisonOriginelle.NiveauAncrageEcran1);
                    NiveauAncrageEcran2.CopyFrom(oAncrageLiaisonOriginelle.NiveauAncrageEcran2);
                    TravailEnTraction = oAncrageLiaisonOriginelle.TravailEnTraction;
                    TravailEnCompression = oAncrageLiaisonOriginelle.TravailEnCompression;
                    ModeTravailUnilateral = oAncrageLiaisonOriginelle.ModeTravailUnilateral;
                    CoteApplication = oAncrageLiaisonOriginelle.CoteApplication;

                    //Le cas de prétensionner n'a pas changé dans les options, on prends celle de l'origin
                    if (!ChangePrecontrainte) {
                        Precontrainte.CopyFrom(oAncrageLiaisonOriginelle.Precontrainte);
                    }
                    //L'option élastoplastique n'est pas activée, on prend celle de l'origine
                    if (!OptionElastoplastique)
                    {
                        OptionElastoplastique = oAncrageLiaisonOriginelle.OptionElastoplastique;
                        EffortMaximal.CopyFrom(oAncrageLiaisonOriginelle.EffortMaximal);
                        EffortMinimal.CopyFrom(oAncrageLiaisonOriginelle.EffortMinimal);
                    }
                }

                Data kCheck = DataHelper.CheckDataFormat(Raideur, ErrorMessages);
                Data minCheck = DataHelper.CheckDataFormat(EffortMinimal, ErrorMessages);
                Data maCheck = DataHelper.CheckDataFormat(EffortMaximal, ErrorMessages);
                Data precontCheack = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages);

                if (!DataHelper.IsNullOrVoid(kCheck))
                {
                    Raideur.CopyFrom(kCheck);

                    //Vérifie que la raideur ne soit jamais inférieur ou égale à zero
                    if(kCheck.Value <= 0)
                    {
                        AddError(Raideur, "AncrageLiaisonPanel.KInfZero");
                    }
                }

                //Vérifie les valeurs dans le cas où le prétentionement n'est pas vide et que l'utilisateur à chnagé la valeur
                if (!DataHelper.IsNullOrVoid(precontCheack))
                {
                    //Pour le tirant: on n'accepte que les prétentionements positifs
                    if (TypeLiaison == EnumTypeAncrageLiaison.Tirant)
                    {
                        // For a tie, a positive value, or any value that differs from the targeted
                        // action's value, counts as a user change. Once ChangePrecontrainte is
                        // true it stays set, so later checks keep using this value.
                        if (precontCheack.Value > 0 || (ActionCible != null && precontCheack.Value != ((ActionAncrageLiaison)ActionCible).Precontrainte.Value))
                        {
                            //Engendre le cas ou l'utilisateur a chnager la valeur du prétensionement
                            ChangePrecontrainte = true;
                            Precontrainte.CopyFrom(precontCheack);
                        }

                        //Vérifie que l'utilisateur ai changé la valeur du prétensionent et que la valeur ne soit jamais inférieur ou egale à zero
                        if (ChangePrecontrainte && precontCheack.Value <= 0)
                        {
                            AddError(Precontrainte, "CommonErrors.InfEgalZero");
                        }
                    } // Sinon, pour le buton on accepte les prétentionements positif et négatif (pose d'appuies et contre-butonnage)
                    else
                    {
                        // For a strut, any nonzero value is kept. Negative values are allowed
                        // here, unlike for a tie.
                        if (precontCheack.Value != 0 || (ActionCible != null && precontCheack.Value != ((ActionAncrageLiaison)ActionCible).Precontrainte.Value))
                        {
                            //Engendre le cas ou l'utilisateur a chnager la valeur du prétensionement
                            ChangePrecontrainte = true;
                            Precontrainte.CopyFrom(precontCheack);
                        }
                    }
                }
                else if (!ChangePrecontrainte)
                {
                    Precontrainte.Value = 0;
                }

                //Si l'action est un tirant on force à ce que le travail soit unilatéral en traction
                if (TypeLiaison == EnumTypeAncrageLiaison.Tirant)
                {
                    TravailEnCompression = false;
                    TravailEnTraction = true;
                    ModeTravailUnilateral = EnumModeTravail.Unilateral;
                }
                else if (TravailEnTraction)
                {
                    ModeTravailUnilateral = EnumModeTravail.Bilateral;
                }
                else
                {
                    ModeTravailUnilateral = EnumModeTravail.Unilateral;
                    TravailEnCompression = true;
                }

                //Sans les paramètres élastoplastiques activés, l'option élastoplastique est désactivée
                if (!Configuration.ActivateElastoplasticParameters)
                    OptionElastoplastique = false;

                //Si l'action n'est pas elastoplastique on fixe des valeurs par défaut
                if (!OptionElastoplastique)
                {
                    //Comportement elastique pour un tirant
                    if (TypeLiaison == EnumTypeAncrageLiaison.Tirant)
                    {
                        EffortMaximal.Value = COMPORTEMENT_ELASTIQUE_MAX_VALUE;
                        EffortMinimal.Value = 0;
                    }
                    //Comportement elastique pour un buton
                    else
                    {
                        if (TravailEnTraction)
                            EffortMinimal.Value = COMPORTEMENT_ELASTIQUE_MIN_VALUE;
                        else
                            EffortMinimal.Value = 0;

                        if (TravailEnCompression)
                            EffortMaximal.Value = COMPORTEMENT_ELASTIQUE_MAX_VALUE;
                        else
                            EffortMaximal.Value = 0;
                    }
                }
                else
                {
                    // A tie carries only tension, so its minimum is always 0 and only the maximum
                    // comes from user input.
                    if (TypeLiaison == EnumTypeAncrageLiaison.Tirant)
                    {
                        // If the checked value is empty, the previous EffortMaximal is kept as it
                        // is.
                        if (!DataHelper.IsNullOrVoid(maCheck))
                        {
                            EffortMaximal.CopyFrom(maCheck);
                        }
                        EffortMinimal.Value = 0;
                    }
                    else
                    {
                        // For a strut, each limit is taken from input only when that direction is
                        // active. Otherwise it is pinned to 0.
                        if (TravailEnCompression)
                        {
                            if (!DataHelper.IsNullOrVoid(maCheck))
                            {
                                EffortMaximal.CopyFrom(maCheck);
                            }
                        }
                        else
                            EffortMaximal.Value = 0;

                        if (TravailEnTraction)
                        {
                            if (!DataHelper.IsNullOrVoid(minCheck))
                            {
                                EffortMinimal.CopyFrom(minCheck);
                            }
                        }
                        else
                            EffortMinimal.Value = 0;
                    }
                }
            }

            // Deactivations and modifications must point to a link that is still active at this
            // phase. A target that is no longer active is cleared and then reported as no
            // selection.
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                // The final argument passes this action, so that it is handled separately when the
                // active links are listed.
                List<KReaAction> listAncr = ActionHelper.GetActionsActivesAtPhase(EnumActions.AncrageLiaison, ParentPhase, true, this);
                if (ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(listAncr, ActionCible.Identifiant))
                    ActionCible = null;
                if (ActionCible == null)
                    AddError(null, "AncrageLiaisonPanel.AucuneSelection");
            }

            return !HasError;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> actionStringToPrint = new List<string>();
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    actionStringToPrint.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], NumeroAction));
                    actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauAncrageEcran1", GetType().Name.ToString()), LocalizedGroup.Controls], NiveauAncrageEcran1.DisplayUnitAndValue));
                    actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauAncrageEcran2", GetType().Name.ToString()), LocalizedGroup.Controls], NiveauAncrageEcran2.DisplayUnitAndValue));
                    actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Raideur", GetType().Name.ToString()), LocalizedGroup.Controls], Raideur.DisplayUnitAndValue));
                    actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Angle", GetType().Name.ToString()), LocalizedGroup.Controls], Angle.DisplayUnitAndValue));
                    actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Precontrainte", GetType().Name.ToString()), LocalizedGroup.Controls], Precontrainte.DisplayUnitAndValue));
                    if (OptionElastoplastique)
                    {
                        if (TypeLiaison == EnumTypeAncrageLiaison.Tirant)
                        {
                            actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMaximal.DisplayUnitAndValue));
                        }
                        else
                        {
                            if (TravailEnCompression)
                                actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMaximal.DisplayUnitAndValue));
                            if (TravailEnTraction)
                                actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMinimal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMinimal.DisplayUnitAndValue));
                        }
                    }
                    break;
                case EnumActiverDesactiver.Desactiver:
                    // This cast assumes a deactivation always has an ActionCible, which
                    // CheckIntegrity reports as an error when it is missing.
                    int numledit = ((ActionAncrageLiaison)ActionCible).NumeroAction;
                    actionStringToPrint.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], numledit));
                    break;
                // A modification prints only the values that a modification may change: stiffness,
                // prestress and force limits.
                case EnumActiverDesactiver.Modifier:
                    actionStringToPrint.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), LocalizedGroup.Controls], NumeroAction));
                    actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Raideur", GetType().Name.ToString()), LocalizedGroup.Controls], Raideur.DisplayUnitAndValue));
                    actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Precontrainte", GetType().Name.ToString()), LocalizedGroup.Controls], Precontrainte.DisplayUnitAndValue));
                    if (OptionElastoplastique)
                    {
                        if (TypeLiaison == EnumTypeAncrageLiaison.Tirant)
                        {
                            actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMaximal.DisplayUnitAndValue));
                        }
                        else
                        {
                            if (TravailEnCompression)
                                actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMaximal.DisplayUnitAndValue));
                            if (TravailEnTraction)
                                actionStringToPrint.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMinimal", GetType().Name.ToString()), LocalizedGroup.Controls], EffortMinimal.DisplayUnitAndValue));
                        }
                    }
                    break;
            }
            return actionStringToPrint;
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            throw new NotSupportedException("Pas d'implémentation nécessaire");
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }

        /// <summary>
        /// Only the levels depend on the reference, so stiffness, forces and prestress are left
        /// unchanged.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauAncrageEcran1.Transpose(refValue);
            NiveauAncrageEcran2.Transpose(refValue);
        }
        #endregion

    }
}
