/*
 * Holds the slope (talus) or berm (risberme) settings attached to a parent action: two levels, two
 * horizontal distances and a multiplier, each kept as a Data. Angle derives the slope angle from
 * these values. CheckIntegrity clears ErrorMessages and then, only when IsActif, bounds the levels
 * by the range of the parent excavation or backfill action, checks the order of levels and
 * distances and validates each value's format. Errors go through AddError to both this object and
 * the offending Data. Most checks walk the parent action up through phase, phasage and project
 * data, so the parent must already be attached to a project.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Talus ou Risberme
    /// </summary>
    public class OptionTalusRisberme : ITransposable
    {
        public enum EnumTalusRisberme
        {
            Talus,
            Risberme
        }

        public enum EnumMethodeTalusRisberme
        {
            SurchargesEquivalentes,
            MethodeSimplifiee,
            CalculALaRupturePlan,
            CalculALaRuptureArc
        }

        /// <summary>
        /// Option active
        /// </summary>
        public Boolean IsActif { get; set; }

        /// <summary>
        /// Type d'élément géotechnique
        /// </summary>
        public EnumTalusRisberme TypeTalusRisberme { get; set; }

        /// <summary>
        /// Méthode utilisée pour calculer le talus/risberme
        /// </summary>
        /// <param name="parentAction">Action parente</param>
        /// <returns>Méthode utilisée</returns>
        public OptionTalusRisberme.EnumMethodeTalusRisberme GetMethodeTalusRisberme(KReaAction parentAction)
        {
            // The method is read from the project options rather than stored here; a parent
            // without a full ParentPhase chain makes this throw a NullReferenceException.
            return parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.MethodeTalusRisberme;
        }

        /// <summary>
        /// Côte du point d'arrêt en tête
        /// </summary>
        [XmlElement("zTete")]
        public Data ZTete { get; set; }

        /// <summary>
        /// Côte du point d'arrêt en base
        /// </summary>
        [XmlElement("zBase")]
        public Data ZBase { get; set; }

        /// <summary>
        /// Distance a
        /// </summary>
        [XmlElement("aDistanceTete")]
        public Data ADistanceTete { get; set; }

        /// <summary>
        /// Distance b
        /// </summary>
        [XmlElement("bDistanceBase")]
        public Data BDistanceBase { get; set; }

        /// <summary>
        /// αe : coefficient multiplicateur
        /// </summary>
        [XmlElement("aeCoefMultiplicateur")]
        public Data AeCoefMultiplicateur { get; set; }
        /// <summary>
        /// Angle du talus en degré
        /// </summary>
        [XmlIgnore]
        public Data Angle
        {
            get
            {
                // The result starts without a value, so callers get a void angle whenever an input
                // is missing or the option is inactive.
                var result = new Data("a", EnumDataType.Angle);
                // Si non actif ou non renseigné, on retourne un angle non renseigné
                if (!IsActif || DataHelper.IsNullOrVoid(ADistanceTete) || DataHelper.IsNullOrVoid(BDistanceBase) || DataHelper.IsNullOrVoid(ZTete) || DataHelper.IsNullOrVoid(ZBase))
                {
                    return result;
                }

                // Calcul de l'angle à partir des écarts en valeur absolue
                Double cathCourt = System.Math.Abs(ADistanceTete.Value - BDistanceBase.Value);
                Double cathLong = System.Math.Abs(ZTete.Value - ZBase.Value);
                // Example: ZTete 10, ZBase 4, a 5, b 2 gives cathLong 6 and cathCourt 3, so the
                // angle is atan(2) ≈ 63.43°. With a equal to b, the double division gives infinity
                // and the angle is 90°. With equal levels, no value is set and the angle stays
                // void rather than 0°.
                if (cathLong > 0)
                {
                    result.Value = (System.Math.Atan(cathLong / cathCourt) / System.Math.PI) * 180; // Convert to deg
                }

                return result;
            }
        }

        [XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }


        public OptionTalusRisberme()
        {
            // Defaults come from InitAction, so a freshly built or deserialized option starts
            // inactive.
            InitAction();
        }

        /// <summary>
        /// Vérification de l'intégrité du phasage
        /// </summary>
        /// <param name="parentAction">L'action à laquelle elle appartient</param>
        /// <returns>vrai si la phase est cohérente avec les données géotechniques</returns>
        /// <remarks>Le résultat calculé est enregistré dans la liste ErrorMessages si le résultat de la méthode est faux.</remarks>
        public bool CheckIntegrity(KReaAction parentAction)
        {
            // Clearing first keeps errors from an earlier run from leaking into this result.
            ErrorMessages.Clear();
            // A null parent returns false while the error list stays empty, so HasError is still
            // false.
            if (parentAction == null) return false;

            // The project setting is passed to every SoilHelper comparison so that "above" and
            // "below" follow the project's way of measuring levels.
            EnumTypeProjetCotesProfondeurs typeProjet = parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs;
            if (IsActif)
            {
                // Vérification des plages de valeurs des cotes par rapport à l'action.
                GetMinMaxFromParentAction(parentAction, out Data zMin, out Data zMax);
                if (DataHelper.IsNullOrVoid(zMin) == false && DataHelper.IsNullOrVoid(zMax) == false)
                {
                    // ZBase must lie between the parent action's lower and upper bounds.
                    CheckIntegrityNiveaux(ZBase, zMax, zMin);

                    // ZTete may go up to the higher of the action's upper bound and the ground top
                    // on the application side, taken from the previous phase; the fifth argument
                    // is true only for a talus.
                    Data ztmMax = parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(parentAction.CoteApplication, parentAction.ParentPhase.PreviousPhase, true, true, (TypeTalusRisberme == EnumTalusRisberme.Talus) ? true : false, 0);
                    Data zTopMax = SoilHelper.Point1EstAuDessusDePoint2(zMax, ztmMax, typeProjet) ? zMax : ztmMax;
                    CheckIntegrityNiveaux(ZTete, zTopMax, zMin);

                }
                else
                {
                    // The bounds are void when the parent is neither an excavation nor a backfill,
                    // or when a bound has no value, so both levels are flagged as outside the
                    // action.
                    AddError(ZTete, "OptionTalusRisberme.zHorsAction");
                    AddError(ZBase, "OptionTalusRisberme.zHorsAction");
                }

                // Vérification du sens de définition des côtes
                if (DataHelper.IsNullOrVoid(ZTete) == false && DataHelper.IsNullOrVoid(ZBase) == false)
                {
                    // Equal levels also fail. The error is set on ZTete for a risberme and on
                    // ZBase for a talus.
                    if (SoilHelper.Point1EstAuDessusOuMemeNiveauQuePoint2(ZBase, ZTete, typeProjet))
                    {
                        if (TypeTalusRisberme == EnumTalusRisberme.Risberme)
                        {
                            AddError(ZTete, "OptionTalusRisberme.zTeteSensDefinition");
                        }
                        else
                        {
                            AddError(ZBase, "OptionTalusRisberme.zBaseSensDefinition");
                        }
                    }
                }

                // Vérification de dtB et dteta
                CheckIntegrityDistance(ADistanceTete);
                // Each distance must pass the format check and be strictly positive.
                CheckIntegrityDistance(BDistanceBase);

                // Vérification du sens de définition des abscisses
                if (DataHelper.IsNullOrVoid(ADistanceTete) == false && DataHelper.IsNullOrVoid(BDistanceBase) == false)
                {
                    // A talus needs a > b and a risberme needs b > a. Equality fails both cases,
                    // and the error is set on both distances.
                    if (TypeTalusRisberme == EnumTalusRisberme.Talus)
                    {
                        if (ADistanceTete.Value <= BDistanceBase.Value)
                        {
                            AddError(ADistanceTete, "OptionTalusRisberme.aInfb");
                            AddError(BDistanceBase, "OptionTalusRisberme.aInfb");
                        }
                    }
                    else
                    {
                        if (BDistanceBase.Value <= ADistanceTete.Value)
                        {
                            AddError(ADistanceTete, "OptionTalusRisberme.bInfa");
                            AddError(BDistanceBase, "OptionTalusRisberme.bInfa");
                        }
                    }
                }

                // Vérification du coefficient α
                Data valueToCheck = DataHelper.CheckDataFormat(AeCoefMultiplicateur, ErrorMessages, "");
                if (DataHelper.IsNullOrVoid(valueToCheck) == false)
                {
                    // The format-checked multiplier overwrites the stored one. No range check is
                    // made here.
                    AeCoefMultiplicateur.CopyFrom(valueToCheck);
                }
            }

            // The result reflects every error added since the clear at the start of this call.
            return !ErrorMessages.HasError;
        }

        /// <summary>
        /// Returns an empty list when inactive. Otherwise it returns four tab-indented lines: the
        /// type label, the top level with distance a, the base level with distance b, and the
        /// multiplier. The labels come from localizer keys built from the class name.
        /// </summary>
        internal List<String> GetStringToPrint()
        {
            List<String> result = new List<string>();

            if (IsActif)
            {
                result.Add(String.Format("\t{0}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.{1}", this.GetType().Name.ToString(), this.TypeTalusRisberme), LocalizedGroup.Controls]));
                result.Add(String.Format("\t{0} {1}\t{2} {3}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.zTete", this.GetType().Name.ToString()), LocalizedGroup.Controls], ZTete.DisplayUnitAndValue, Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.aDistanceTete", this.GetType().Name.ToString()), LocalizedGroup.Controls], ADistanceTete.DisplayUnitAndValue));
                result.Add(String.Format("\t{0} {1}\t{2} {3}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.zBase", this.GetType().Name.ToString()), LocalizedGroup.Controls], ZBase.DisplayUnitAndValue, Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.bDistanceBase", this.GetType().Name.ToString()), LocalizedGroup.Controls], BDistanceBase.DisplayUnitAndValue));
                result.Add(String.Format("\t{0} {1}", Project.Localizer[String.Format("KreaPrintSynthPhas.{0}.aeCoefMultiplicateur", this.GetType().Name.ToString()), LocalizedGroup.Controls], AeCoefMultiplicateur.DisplayUnitAndValue));
            }

            return result;
        }

        public Boolean HasError
        {
            get
            {
                return ErrorMessages.HasError;
            }
        }

        /// <summary>
        /// Same as the parent action's AddError: the message goes to this object's list and, when
        /// data is not null, to that Data's own list.
        /// </summary>
        public void AddError(Data data, string message)
        {
            ErrorMessages.Add(message);
            if (data != null)
            {
                data.ErrorMessages.Add(message);
            }
        }

        /// <summary>
        /// Both outputs start without a value, so parent types other than the two handled cases
        /// leave the bounds void.
        /// </summary>
        private void GetMinMaxFromParentAction(KReaAction parentAction, out Data zMin, out Data zMax)
        {
            zMin = new Data("zMax", EnumDataType.DistanceCote);
            zMax = new Data("zMax", EnumDataType.DistanceCote);
            switch (parentAction.TypeAction)
            {
                case EnumActions.ExcavationEau:
                    // The casts rely on TypeAction matching the runtime class; a mismatch throws
                    // InvalidCastException.
                    GetMinMaxFromExcavation((ActionExcavationEau)parentAction, out zMin, out zMax);
                    break;
                case EnumActions.Remblaiement:
                    GetMinMaxFromRemblaiement((ActionRemblaiement)parentAction, out zMin, out zMax);
                    break;
            }
        }

        private void GetMinMaxFromExcavation(ActionExcavationEau excavation, out Data zMin, out Data zMax)
        {
            zMin = new Data("zMin", excavation.NiveauExcavation.Value, EnumDataType.DistanceCote);
            // The upper bound is the ground top on the application side as of the previous phase.
            // If that is void, it falls back to the excavation level, and the range collapses to
            // that single level.
            Data zMaxData = excavation.ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(excavation.CoteApplication, excavation.ParentPhase.PreviousPhase, true, true, false, 0);
            if (DataHelper.IsNullOrVoid(zMaxData) == false)
            {
                zMax = new Data("zMax", zMaxData.Value, EnumDataType.DistanceCote);
            }
            else
            {
                zMax = new Data("zMax", excavation.NiveauExcavation.Value, EnumDataType.DistanceCote);
            }
        }

        private void GetMinMaxFromRemblaiement(ActionRemblaiement remblai, out Data zMin, out Data zMax)
        {
            // For a backfill, the range runs from the fill base up to the top of the backfill soil
            // layer.
            zMax = new Data("zMax", remblai.SolRemblai.NiveauToitCouche.Value, EnumDataType.DistanceCote);
            zMin = new Data("zMin", remblai.NiveauBaseRemblai.Value, EnumDataType.DistanceCote);
        }

        /// <summary>
        /// A level equal to either bound is accepted. Only a level strictly below zBotMax or
        /// strictly above zTopMax is flagged.
        /// </summary>
        private void CheckIntegrityNiveaux(Data zToCheck, Data zTopMax, Data zBotMax)
        {
            // Vérification du format saisi
            Data valueToCheck = DataHelper.CheckDataFormat(zToCheck, ErrorMessages, "");
            if (DataHelper.IsNullOrVoid(valueToCheck) == false)
            {
                // The format-checked value replaces the input before the range checks, so those
                // checks use the normalized value.
                zToCheck.CopyFrom(valueToCheck);

                // Vérification de l'intégrité de la cote par rapport à l'action
                EnumTypeProjetCotesProfondeurs typeProjet = Project.ActiveProject.ProjectOptions.TypeProjetCotesProfondeurs;
                if (SoilHelper.Point1EstEnDessousDePoint2(zToCheck, zBotMax, typeProjet))
                {
                    AddError(zToCheck, "OptionTalusRisberme.zHorsAction");
                }
                // Vérification de l'intégrité de la cote par rapport au sol
                if (SoilHelper.Point1EstAuDessusDePoint2(zToCheck, zTopMax, typeProjet))
                {
                    AddError(zToCheck, "OptionTalusRisberme.zHorsSol");
                }
            }
        }

        private void CheckIntegrityDistance(Data dToCheck)
        {
            // Vérification du format saisi
            Data valueToCheck = DataHelper.CheckDataFormat(dToCheck, ErrorMessages, "");
            if (DataHelper.IsNullOrVoid(valueToCheck) == false)
            {
                dToCheck.CopyFrom(valueToCheck);
                // Zero counts as invalid, as do negative values.
                if (dToCheck.Value <= 0)
                {
                    AddError(dToCheck, "OptionTalusRisberme.dInfZero");
                }
            }
        }

        private void InitAction()
        {
            IsActif = false;
            // Defaults to an inactive risberme with a multiplier of 1; the four geometry values
            // start without a value.
            TypeTalusRisberme = OptionTalusRisberme.EnumTalusRisberme.Risberme;
            ZBase = new Data("zb", EnumDataType.DistanceCote);
            ZTete = new Data("zb", EnumDataType.DistanceCote);
            ADistanceTete = new Data("zb", EnumDataType.DistanceCote);
            BDistanceBase = new Data("zb", EnumDataType.DistanceCote);
            AeCoefMultiplicateur = new Data("αe", 1, EnumDataType.SansUnite);
            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Only the two levels are shifted; the horizontal distances and the multiplier are left
        /// unchanged.
        /// </summary>
        public void Transpose(double refValue)
        {
            ZBase.Transpose(refValue);
            ZTete.Transpose(refValue);
        }
    }
}
