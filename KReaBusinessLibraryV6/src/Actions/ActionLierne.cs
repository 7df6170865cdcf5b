/*
 * Models a lierne action in a phase that either activates a new lierne, modifies an existing one
 * or deactivates one, as chosen by TypeActivation. The phase-taking constructor seeds defaults
 * through InitInfos and InitDataMembers. CheckIntegrity then normalises and validates the inputs:
 * when modifying, it copies geometry from ActionOriginelle, and it derives ModeTravail and both
 * force bounds from the traction and compression flags. RigiditeCylindrique is never stored and is
 * recomputed from RigiditeOrthoradiale and Rayon on each read, while GetStringToPrint builds a
 * localized summary whose lines follow the same activation mode and flags.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using MessagePack;

namespace KReaBusinessLibraryV6.Actions
{
    [DataContract]
    [KnownType(typeof(EnumActions))]
    public class ActionLierne : ActionDesactivable
        , IDrawableLierne
    {
        /// <summary>
        /// Elevation of the lierne; on activation CheckIntegrity reports an error when
        /// ParentDonneesProjet.IsCoteOnEcran refuses it for this phase's index.
        /// </summary>
        [DataMember]
        [Key(54)]
        public Data NiveauApplication { get; set; }

        /// <summary>
        /// Must be strictly positive on activation, and its square is the divisor of
        /// RigiditeCylindrique.
        /// </summary>
        [DataMember]
        [Key(55)]
        public Data Rayon { get; set; }

        [DataMember]
        [Key(56)]
        public Data RigiditeOrthoradiale { get; set; }

        /// <summary>
        /// Rebuilt on every get and not serialized: Rc = ES / R², so ES = 1000 with R = 2 gives
        /// 250. When Rayon is zero the division is skipped and the new Data keeps its initial
        /// value; changing the returned object never changes the action.
        /// </summary>
        [XmlIgnore]
        [IgnoreMember]
        public Data RigiditeCylindrique
        {
            get
            {
                Data oRc = new Data("Rc", EnumDataType.Pression);

                if (this.Rayon.Value != 0)
                    oRc.Value = this.RigiditeOrthoradiale.Value / (this.Rayon.Value * this.Rayon.Value);
                return oRc;

            }
        }

        [DataMember]
        [Key(57)]
        public Data Precontrainte { get; set; }

        /// <summary>
        /// CheckIntegrity overwrites this from TravailEnTraction on every run in activate or modify
        /// mode, so a stored value does not survive validation.
        /// </summary>
        [DataMember]
        [Key(58)]
        public EnumModeTravail ModeTravail { get; set; }

        /// <summary>
        /// Taken from user input only in elastoplastic mode; otherwise CheckIntegrity sets it to
        /// COMPORTEMENT_ELASTIQUE_MIN_VALUE or 0.
        /// </summary>
        [DataMember]
        [Key(59)]
        public Data EffortMinimal { get; set; }

        /// <summary>
        /// Taken from user input only in elastoplastic mode; otherwise CheckIntegrity sets it to
        /// COMPORTEMENT_ELASTIQUE_MAX_VALUE or 0.
        /// </summary>
        [DataMember]
        [Key(60)]
        public Data EffortMaximal { get; set; }


        [DataMember]
        [Key(61)]
        public bool TravailEnTraction { get; set; }


        /// <summary>
        /// Key 72 is out of sequence; MessagePack keys identify members in stored data, so existing
        /// numbers must stay as they are when members are added.
        /// </summary>
        [DataMember]
        [Key(72)]
        public bool TravailEnCompression { get; set; }


        /// <summary>
        /// Set by CheckIntegrity once a preload change is detected and never cleared there; while
        /// true, a modify action keeps its own Precontrainte instead of the original's.
        /// </summary>
        [DataMember]
        [Key(62)]
        public bool ChangePrecontrainte { get; set; }

        /// <summary>
        /// Forced to false by CheckIntegrity when Configuration.ActivateElastoplasticParameters is
        /// off.
        /// </summary>
        [DataMember]
        [Key(63)]
        public bool OptionElastoplastique { get; set; }

        /// <summary>
        /// Sets nothing; CheckIntegrity calls InitDataMembers before reading any Data member.
        /// </summary>
        public ActionLierne() { }


        public ActionLierne(Phase parentPhase)
        {
            // ParentPhase must be set before the side is read from it; InitInfos sets Droite,
            // which is then replaced by what parentPhase.GetCoteFouille returns.
            ParentPhase = parentPhase;
            InitInfos();
            CoteApplication = parentPhase.GetCoteFouille();
        }

        public override bool CheckIntegrity()
        {

            // Runs first so that instances built with the parameterless constructor have Data
            // members before any of them is read or copied.
            InitDataMembers();
            ErrorMessages.Clear();
            if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
            {
                if (TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // Each returned Data is copied back only when DataHelper.IsNullOrVoid does not
                    // reject it, so unreadable input leaves the stored value unchanged.
                    Data oNiveau = DataHelper.CheckDataFormat(this.NiveauApplication, ErrorMessages, "");
                    Data oRayon = DataHelper.CheckDataFormat(this.Rayon, ErrorMessages, "");
                    if (!DataHelper.IsNullOrVoid(oNiveau))
                    {
                        NiveauApplication.CopyFrom(oNiveau);

                        if (!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(oNiveau, ParentPhase.IndexInOrderedPhaseList))
                            AddError(NiveauApplication, "LiernePanel.ZaHorsEcran");
                    }
                    if (!DataHelper.IsNullOrVoid(oRayon))
                    {
                        Rayon.CopyFrom(oRayon);
                        if (oRayon.Value <= 0)
                            AddError(Rayon, "LiernePanel.RInfZero");
                    }
                }
                else if (ActionCible != null && ActionOriginelle != null)
                {
                    // Modify mode: level, radius, working flags and side always come from the
                    // original activation. Preload comes from it unless a change was recorded, and
                    // force bounds come from it unless OptionElastoplastique is already set on
                    // this action.
                    var oAction = (ActionLierne)ActionOriginelle;
                    NiveauApplication.CopyFrom(oAction.NiveauApplication);
                    Rayon.CopyFrom(oAction.Rayon);
                    TravailEnTraction = oAction.TravailEnTraction;
                    TravailEnCompression = oAction.TravailEnCompression;
                    CoteApplication = ActionOriginelle.CoteApplication;
                    if (!ChangePrecontrainte)
                        Precontrainte.CopyFrom(oAction.Precontrainte);

                    if (!OptionElastoplastique)
                    {
                        OptionElastoplastique = oAction.OptionElastoplastique;
                        EffortMaximal.CopyFrom(oAction.EffortMaximal);
                        EffortMinimal.CopyFrom(oAction.EffortMinimal);
                    }

                }

                // Rc is checked with the Rayon and ES held at this point, before ES is copied back
                // below.
                Data othrot = DataHelper.CheckDataFormat(RigiditeCylindrique, ErrorMessages, "");
                Data oES = DataHelper.CheckDataFormat(RigiditeOrthoradiale, ErrorMessages, "");
                Data oPrecontrainte = DataHelper.CheckDataFormat(Precontrainte, ErrorMessages, "");
                Data oEffortMin = DataHelper.CheckDataFormat(EffortMinimal, ErrorMessages, "");
                Data oEffortMax = DataHelper.CheckDataFormat(EffortMaximal, ErrorMessages, "");

                // Traction means bilateral behaviour; without it the lierne is unilateral and
                // compression is forced on, so at least one of the two flags is true after this
                // block.
                if (TravailEnTraction)
                {
                    ModeTravail = KReaBusinessLibraryV6.EnumModeTravail.Bilateral;
                }
                else
                {
                    ModeTravail = KReaBusinessLibraryV6.EnumModeTravail.Unilateral;
                    TravailEnCompression = true;
                }

                if (!Configuration.ActivateElastoplasticParameters)
                    OptionElastoplastique = false;


                // Elastic case: each enabled direction gets its constant bound and a disabled one
                // gets 0. For example, traction off gives Fmin = 0 and Fmax =
                // COMPORTEMENT_ELASTIQUE_MAX_VALUE.
                if (!OptionElastoplastique)
                {
                    if (TravailEnCompression)
                        EffortMaximal.Value = COMPORTEMENT_ELASTIQUE_MAX_VALUE;
                    else
                        EffortMaximal.Value = 0;

                    if (TravailEnTraction)
                        EffortMinimal.Value = COMPORTEMENT_ELASTIQUE_MIN_VALUE;
                    else
                        EffortMinimal.Value = 0;

                }
                else
                {
                    // Elastoplastic case: a user bound is kept only for an enabled direction and
                    // only when it parses; invalid input leaves the previous value.
                    if (TravailEnCompression)
                    {
                        if (!DataHelper.IsNullOrVoid(oEffortMax))
                        {
                            EffortMaximal.CopyFrom(oEffortMax);
                        }
                    }
                    else
                        EffortMaximal.Value = 0;

                    if (TravailEnTraction)
                    {
                        if (!DataHelper.IsNullOrVoid(oEffortMin))
                        {
                            EffortMinimal.CopyFrom(oEffortMin);
                        }
                    }
                    else
                        EffortMinimal.Value = 0;
                }

                if (!DataHelper.IsNullOrVoid(oES))
                {
                    RigiditeOrthoradiale.CopyFrom(oES);
                    if (oES.Value <= 0)
                        AddError(RigiditeOrthoradiale, "CommonErrors.InfEgalZero");
                }
                if (!DataHelper.IsNullOrVoid(othrot))
                {
                    if (othrot.Value <= 0)
                        AddError(RigiditeCylindrique, "CommonErrors.InfEgalZero");
                }
                if (!DataHelper.IsNullOrVoid(oPrecontrainte))
                {
                    // A preload counts as a change when it is nonzero or, with a target set,
                    // differs from the target's preload; a zero equal to the target's preload
                    // changes nothing.
                    if ((oPrecontrainte.Value != 0) || (ActionCible != null && oPrecontrainte.Value != ((ActionLierne)ActionCible).Precontrainte.Value))
                    {
                        ChangePrecontrainte = true;
                        Precontrainte.CopyFrom(oPrecontrainte);
                    }
                }
                else if (!ChangePrecontrainte)
                    Precontrainte.Value = 0;

            }

            // Modify and deactivate both need a target among the liernes active at this phase,
            // this action excluded; a target that is no longer active is dropped and then reported
            // as no selection.
            if (TypeActivation != EnumActiverDesactiver.Activer)
            {
                List<KReaAction> oListActionActif = ActionHelper.GetActionsActivesAtPhase(EnumActions.Lierne, ParentPhase, true, this);
                if (ActionCible != null && !SearchActionInListDesactivableByGuid(oListActionActif, ActionCible.Identifiant))
                    ActionCible = null;


                if (ActionCible == null)
                {
                    AddError(null, "LiernePanel.AucuneSelection");
                }


            }

            // The result comes from HasError rather than from a local flag.
            return !HasError;
        }


        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> oListSynthese = new List<string>();

            // Activate uses the shared side key "KreaPrintSynthPhas.Action.{side}", while modify
            // uses a side key under this type's name and omits the level. Any other TypeActivation
            // returns an empty list.
            switch (TypeActivation)
            {
                case EnumActiverDesactiver.Activer:
                    {
                        oListSynthese.Add(string.Format("{0} {1} n°{2}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), Localization.LocalizedGroup.Controls],
                            Project.Localizer[string.Format("KreaPrintSynthPhas.Action.{0}", CoteApplication), Localization.LocalizedGroup.Controls],
                            NumeroAction));
                        oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.NiveauApplication", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                            NiveauApplication.DisplayUnitAndValue));
                        oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.RigiditeCylindrique", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                            RigiditeCylindrique.DisplayUnitAndValue));
                        oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Precontrainte", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                            Precontrainte.DisplayUnitAndValue));
                        oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Rayon", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                            Rayon.DisplayUnitAndValue));
                        // Force bounds are printed only in elastoplastic mode and only for enabled
                        // directions, matching what CheckIntegrity lets the user set.
                        if (OptionElastoplastique)
                        {
                            if (TravailEnCompression)
                            {
                                oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                                EffortMaximal.DisplayUnitAndValue));
                            }
                            if (TravailEnTraction)
                            {
                                oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMinimal", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                                EffortMinimal.DisplayUnitAndValue));
                            }
                        }
                    }
                    break;
                // Deactivation prints only the localized title and the action number.
                case EnumActiverDesactiver.Desactiver:
                    {
                        oListSynthese.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), Localization.LocalizedGroup.Controls],
                            NumeroAction));
                    }
                    break;
                case EnumActiverDesactiver.Modifier:
                    {
                        oListSynthese.Add(string.Format("{0} {1} n°{2}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeActivation), Localization.LocalizedGroup.Controls],
                             Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), CoteApplication), Localization.LocalizedGroup.Controls], NumeroAction));

                        oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.RigiditeCylindrique", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                            RigiditeCylindrique.DisplayUnitAndValue));
                        oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Precontrainte", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                            Precontrainte.DisplayUnitAndValue));
                        oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.Rayon", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                            Rayon.DisplayUnitAndValue));

                        if (OptionElastoplastique)
                        {
                            if (TravailEnCompression)
                            {
                                oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMaximal", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                                EffortMaximal.DisplayUnitAndValue));
                            }
                            if (TravailEnTraction)
                            {
                                oListSynthese.Add(string.Format("\t{0} {1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.EffortMinimal", GetType().Name.ToString()), Localization.LocalizedGroup.Controls],
                                EffortMinimal.DisplayUnitAndValue));
                            }
                        }
                    }
                    break;
            }

            return oListSynthese;
        }

        /// <summary>
        /// Defaults for a new activation; the phase-taking constructor replaces CoteApplication
        /// right after this runs.
        /// </summary>
        private void InitInfos()
        {
            TypeAction = EnumActions.Lierne;
            TypeActivation = EnumActiverDesactiver.Activer;
            CoteApplication = EnumCoteParoi.Droite;
            ModeTravail = EnumModeTravail.Unilateral;
            OptionElastoplastique = false;

            InitDataMembers();
        }

        /// <summary>
        /// Gives each input its symbol and unit type; RigiditeCylindrique has none here because it
        /// is derived on read.
        /// </summary>
        private void InitDataMembers()
        {
            NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "za", EnumDataType.DistanceCote);
            RigiditeOrthoradiale = DataHelper.GetInitializedData(RigiditeOrthoradiale, "ES", EnumDataType.Effort);
            Rayon = DataHelper.GetInitializedData(Rayon, "R", EnumDataType.DistanceCote);
            Precontrainte = DataHelper.GetInitializedData(Precontrainte, "P", EnumDataType.Effort);
            EffortMinimal = DataHelper.GetInitializedData(EffortMinimal, "Fmin", EnumDataType.Effort);
            EffortMaximal = DataHelper.GetInitializedData(EffortMaximal, "Fmax", EnumDataType.Effort);
        }

        /// <summary>
        /// Only the application level is converted; Rayon, although typed DistanceCote, is left
        /// unchanged.
        /// </summary>
        public override void Transpose(double refValue)
        {
            NiveauApplication.Transpose(refValue);
        }

        /// <summary>
        /// Always throws NotSupportedException, so no caller may route this type through it.
        /// </summary>
        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            throw new NotSupportedException("Pas d'implémentation nécessaire");
        }

        /// <summary>
        /// The name comes from the TypeAction value that InitInfos sets to EnumActions.Lierne.
        /// </summary>
        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
