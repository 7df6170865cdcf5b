/*
 * Holds the per-level result rows of a computation together with summary extremes and left/right
 * Butee values, and turns them into chart series. CalculeMinMax scans LignesResultats to fill the
 * Min/Max Data fields. ActualiseCoteButee picks CoteButee, which decides whether the
 * side-dependent getters return the Gauche or the Droite field. The constructor creates every Data
 * field, and CalculeMinMax and the Set methods need this because they write .Value with no null
 * checks. After a project load, UpdateReferencesAfterProjectLoad re-keys the anchorage dictionary
 * with the matching action instances from the Phasage, and ResultatsCombinaisons simply holds two
 * per-screen result objects created by its constructor.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Serialization;

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Vue commune Bridage
    /// </summary>
    public abstract class Resultats<T> : IChartable where T : LigneResultatsELS, new()
    {
        /// <summary>
        /// Rows are looked up by exact equality on Niveau.Value. GetIndexLigneResultatAtZ assumes
        /// that rows sharing a level sit next to each other in this list.
        /// </summary>
        public List<T> LignesResultats { get; set; }
        public bool AConverge { get; set; }
        public int NbIterations { get; set; }
        /// <summary>
        /// Keys are action objects, so lookups depend on instance identity;
        /// UpdateReferencesAfterProjectLoad replaces the keys with the instances found in the
        /// loaded Phasage.
        /// </summary>
        public SerializableDictionary<KReaAction, KReaBusinessLibraryV6.Resultats.ResultatsEffortsAncrage> ResultatsEffortsAncrages { get; set; }

        #region Variables TgetSet
        /// <summary>
        /// Derived from CoteButee and excluded from XML, since the two side fields it reads are
        /// serialized themselves. Any CoteButee other than Gauche yields the Droite field.
        /// </summary>
        [XmlIgnore]
        public Data ValeurCaracteristiqueResultanteButeeMobilisee
        {
            get
            {
                if (CoteButee == EnumCoteParoi.Gauche)
                    return ValeurCaracteristiqueResultanteButeeMobiliseeGauche;

                return ValeurCaracteristiqueResultanteButeeMobiliseeDroite;
            }
        }

        /// <summary>
        /// Uses the same side selection as above: Gauche returns the left ratio, and every other
        /// value returns the right one.
        /// </summary>
        [XmlIgnore]
        public Data RapportDesButeesCaracteristiques
        {
            get
            {
                if (CoteButee == EnumCoteParoi.Gauche)
                    return RapportButeesCaracteristiquesGauche;

                return RapportButeesCaracteristiquesDroite;
            }
        }

        [XmlIgnore]
        public Data ValeurCaracteristiqueResultanteButeeMobilisable
        {
            get
            {
                if (CoteButee == EnumCoteParoi.Gauche)
                    return ValeurCaracteristiqueResultanteButeeMobilisableGauche;

                return ValeurCaracteristiqueResultanteButeeMobilisableDroite;
            }
        }

        /// <summary>
        /// ActualiseCoteButee compares these two ratios when it chooses the side automatically.
        /// </summary>
        public Data RapportButeesCaracteristiquesGauche { get; set; }
        public Data RapportButeesCaracteristiquesDroite { get; set; }

        /// <summary>
        /// ActualiseCoteButee sets this, either from a CoefficientMEL action or from the ratio
        /// comparison, and the three side-dependent getters read it.
        /// </summary>
        public EnumCoteParoi CoteButee { get; set; }

        /// <summary>
        /// CalculeMinMax overwrites these extremes from LignesResultats. Until it runs they hold
        /// whatever the constructor or deserialization put there.
        /// </summary>
        public Data ValeurCaracteristiqueDeplacementMin { get; set; }
        public Data ValeurCaracteristiqueDeplacementMax { get; set; }
        public Data ValeurRotationMin { get; set; }
        public Data ValeurRotationMax { get; set; }
        public Data ValeurCaracteristiqueMomentFlechissantMin { get; set; }
        public Data ValeurCaracteristiqueMomentFlechissantMax { get; set; }
        public Data ValeurCaracteristiqueEffortDeVouteMin { get; set; }
        public Data ValeurCaracteristiqueEffortDeVouteMax { get; set; }
        public Data ValeurCaracteristiqueEffortNormalMin { get; set; }
        public Data ValeurCaracteristiqueEffortNormalMax { get; set; }
        public Data ValeurCaracteristiqueEffortTranchantMin { get; set; }
        public Data ValeurCaracteristiqueEffortTranchantMax { get; set; }
        public Data ValeurCaracteristiquePressionTerreMin { get; set; }
        public Data ValeurCaracteristiquePressionTerreMax { get; set; }
        public Data ValeurCaracteristiquePressionEauMin { get; set; }
        public Data ValeurCaracteristiquePressionEauMax { get; set; }
        public Data ValeurCaracteristiquePressionDifferentielleMin { get; set; }
        public Data ValeurCaracteristiquePressionDifferentielleMax { get; set; }

        /// <summary>
        /// CalculeMinMax tracks only a maximum for these four values, one per side, and no minimum.
        /// </summary>
        public Data ValeurCaracteristiqueButeeMobilisableGaucheMax { get; set; }
        public Data ValeurCaracteristiquePousseeMobilisableGaucheMax { get; set; }

        public Data ValeurCaracteristiqueButeeMobilisableDroiteMax { get; set; }
        public Data ValeurCaracteristiquePousseeMobilisableDroiteMax { get; set; }

        /// <summary>
        /// Recomputed on every access by a full scan of the rows, so an empty list gives
        /// double.MaxValue here and double.MinValue for NiveauMax.
        /// </summary>
        [XmlIgnore]
        public double NiveauMin { get { return GetNiveauMinMax(true); } }

        [XmlIgnore]
        public double NiveauMax { get { return GetNiveauMinMax(false); } }

        [Obsolete("Utiliser Project.DateDernierCalcul")]
        public DateTime DateCalcul { get; set; }

        /// <summary>
        /// These side fields are written by the two Set methods and read through the side-dependent
        /// getters above.
        /// </summary>
        public Data ValeurCaracteristiqueResultanteButeeMobiliseeGauche { get; set; }
        public Data ValeurCaracteristiqueResultanteButeeMobiliseeDroite { get; set; }
        public Data ValeurCaracteristiqueResultanteButeeMobilisableGauche { get; set; }
        public Data ValeurCaracteristiqueResultanteButeeMobilisableDroite { get; set; }
        #endregion

        #region Methodes pour remplir les fields
        /// <summary>
        /// Seeds each Max with double.MinValue and each Min with double.MaxValue so that the first
        /// row replaces them. With no rows, these sentinels remain as the results. The Data objects
        /// are mutated in place, so they must already exist, as the constructor ensures.
        /// </summary>
        public void CalculeMinMax()
        {
            //Init
            this.ValeurCaracteristiqueDeplacementMax.Value = double.MinValue;
            this.ValeurCaracteristiqueDeplacementMin.Value = double.MaxValue;
            this.ValeurRotationMax.Value = double.MinValue;
            this.ValeurRotationMin.Value = double.MaxValue;
            this.ValeurCaracteristiqueMomentFlechissantMax.Value = double.MinValue;
            this.ValeurCaracteristiqueMomentFlechissantMin.Value = double.MaxValue;
            this.ValeurCaracteristiqueEffortTranchantMax.Value = double.MinValue;
            this.ValeurCaracteristiqueEffortTranchantMin.Value = double.MaxValue;
            this.ValeurCaracteristiqueEffortDeVouteMax.Value = double.MinValue;
            this.ValeurCaracteristiqueEffortDeVouteMin.Value = double.MaxValue;
            this.ValeurCaracteristiqueEffortNormalMax.Value = double.MinValue;
            this.ValeurCaracteristiqueEffortNormalMin.Value = double.MaxValue;
            this.ValeurCaracteristiquePressionEauMax.Value = double.MinValue;
            this.ValeurCaracteristiquePressionEauMin.Value = double.MaxValue;
            this.ValeurCaracteristiquePressionTerreMax.Value = double.MinValue;
            this.ValeurCaracteristiquePressionTerreMin.Value = double.MaxValue;
            this.ValeurCaracteristiquePressionDifferentielleMax.Value = double.MinValue;
            this.ValeurCaracteristiquePressionDifferentielleMin.Value = double.MaxValue;
            this.ValeurCaracteristiqueButeeMobilisableGaucheMax.Value = double.MinValue;
            this.ValeurCaracteristiqueButeeMobilisableDroiteMax.Value = double.MinValue;
            this.ValeurCaracteristiquePousseeMobilisableGaucheMax.Value = double.MinValue;
            this.ValeurCaracteristiquePousseeMobilisableDroiteMax.Value = double.MinValue;

            // Each row is tested against the minimum and the maximum independently, so a single
            // row can set both. For example, one row with moment 5 gives Min = Max = 5.
            foreach (LigneResultatsELS ligne in LignesResultats)
            {
                if (ligne.ValeurCaracteristiqueMomentFlechissant.Value > this.ValeurCaracteristiqueMomentFlechissantMax.Value)
                    this.ValeurCaracteristiqueMomentFlechissantMax.Value = ligne.ValeurCaracteristiqueMomentFlechissant.Value;

                if (ligne.ValeurCaracteristiqueMomentFlechissant.Value < this.ValeurCaracteristiqueMomentFlechissantMin.Value)
                    this.ValeurCaracteristiqueMomentFlechissantMin.Value = ligne.ValeurCaracteristiqueMomentFlechissant.Value;

                if (ligne.Deplacement.Value > this.ValeurCaracteristiqueDeplacementMax.Value)
                    this.ValeurCaracteristiqueDeplacementMax.Value = ligne.Deplacement.Value;

                if (ligne.Deplacement.Value < this.ValeurCaracteristiqueDeplacementMin.Value)
                    this.ValeurCaracteristiqueDeplacementMin.Value = ligne.Deplacement.Value;

                if (ligne.Rotation.Value > this.ValeurRotationMax.Value)
                    this.ValeurRotationMax.Value = ligne.Rotation.Value;

                if (ligne.Rotation.Value < this.ValeurRotationMin.Value)
                    this.ValeurRotationMin.Value = ligne.Rotation.Value;

                if (ligne.ValeurCaracteristiqueEffortTranchant.Value > this.ValeurCaracteristiqueEffortTranchantMax.Value)
                    this.ValeurCaracteristiqueEffortTranchantMax.Value = ligne.ValeurCaracteristiqueEffortTranchant.Value;

                if (ligne.ValeurCaracteristiqueEffortTranchant.Value < this.ValeurCaracteristiqueEffortTranchantMin.Value)
                    this.ValeurCaracteristiqueEffortTranchantMin.Value = ligne.ValeurCaracteristiqueEffortTranchant.Value;

                if (ligne.ValeurCaracteristiqueEffortNormal.Value > this.ValeurCaracteristiqueEffortNormalMax.Value)
                    this.ValeurCaracteristiqueEffortNormalMax.Value = ligne.ValeurCaracteristiqueEffortNormal.Value;

                if (ligne.ValeurCaracteristiqueEffortNormal.Value < this.ValeurCaracteristiqueEffortNormalMin.Value)
                    this.ValeurCaracteristiqueEffortNormalMin.Value = ligne.ValeurCaracteristiqueEffortNormal.Value;

                if (ligne.ValeurCaracteristiqueEffortDeVoute.Value > this.ValeurCaracteristiqueEffortDeVouteMax.Value)
                    this.ValeurCaracteristiqueEffortDeVouteMax.Value = ligne.ValeurCaracteristiqueEffortDeVoute.Value;

                if (ligne.ValeurCaracteristiqueEffortDeVoute.Value < this.ValeurCaracteristiqueEffortDeVouteMin.Value)
                    this.ValeurCaracteristiqueEffortDeVouteMin.Value = ligne.ValeurCaracteristiqueEffortDeVoute.Value;

                // The water maximum comes from the Droite column, but the minimum comes from the
                // negated Gauche column. Left values land on the negative side, matching the sign
                // flip in GetDataDictionaryForchart. For example, Gauche 30 and Droite 20 give Min
                // -30 and Max 20.
                if (ligne.ValeurCaracteristiquePressionEauDroite.Value > this.ValeurCaracteristiquePressionEauMax.Value)
                    this.ValeurCaracteristiquePressionEauMax.Value = ligne.ValeurCaracteristiquePressionEauDroite.Value;

                if (-ligne.ValeurCaracteristiquePressionEauGauche.Value < this.ValeurCaracteristiquePressionEauMin.Value)
                    this.ValeurCaracteristiquePressionEauMin.Value = -ligne.ValeurCaracteristiquePressionEauGauche.Value;

                // Earth pressure uses the same rule: the maximum comes from Droite as is, and the
                // minimum from Gauche negated.
                if (ligne.ValeurCaracteristiquePressionHorizontaleDroite.Value > this.ValeurCaracteristiquePressionTerreMax.Value)
                    this.ValeurCaracteristiquePressionTerreMax.Value = ligne.ValeurCaracteristiquePressionHorizontaleDroite.Value;

                if (-ligne.ValeurCaracteristiquePressionHorizontaleGauche.Value < this.ValeurCaracteristiquePressionTerreMin.Value)
                    this.ValeurCaracteristiquePressionTerreMin.Value = -ligne.ValeurCaracteristiquePressionHorizontaleGauche.Value;

                // These four values are compared without negation and only against their own
                // maximum.
                if (ligne.ValeurCaracteristiqueButeeMobilisableGauche.Value > this.ValeurCaracteristiqueButeeMobilisableGaucheMax.Value)
                    this.ValeurCaracteristiqueButeeMobilisableGaucheMax.Value = ligne.ValeurCaracteristiqueButeeMobilisableGauche.Value;

                if (ligne.ValeurCaracteristiqueButeeMobilisableDroite.Value > this.ValeurCaracteristiqueButeeMobilisableDroiteMax.Value)
                    this.ValeurCaracteristiqueButeeMobilisableDroiteMax.Value = ligne.ValeurCaracteristiqueButeeMobilisableDroite.Value;

                if (ligne.ValeurCaracteristiquePousseeMobilisableGauche.Value > this.ValeurCaracteristiquePousseeMobilisableGaucheMax.Value)
                    this.ValeurCaracteristiquePousseeMobilisableGaucheMax.Value = ligne.ValeurCaracteristiquePousseeMobilisableGauche.Value;

                if (ligne.ValeurCaracteristiquePousseeMobilisableDroite.Value > this.ValeurCaracteristiquePousseeMobilisableDroiteMax.Value)
                    this.ValeurCaracteristiquePousseeMobilisableDroiteMax.Value = ligne.ValeurCaracteristiquePousseeMobilisableDroite.Value;

                // Unlike water and earth pressure, the differential pressure uses a single column
                // for both its minimum and its maximum.
                if (ligne.ValeurCaracteristiquePressionDifferentielle.Value > this.ValeurCaracteristiquePressionDifferentielleMax.Value)
                    this.ValeurCaracteristiquePressionDifferentielleMax.Value = ligne.ValeurCaracteristiquePressionDifferentielle.Value;

                if (ligne.ValeurCaracteristiquePressionDifferentielle.Value < this.ValeurCaracteristiquePressionDifferentielleMin.Value)
                    this.ValeurCaracteristiquePressionDifferentielleMin.Value = ligne.ValeurCaracteristiquePressionDifferentielle.Value;
            }
        }

        /// <summary>
        /// Any side other than Gauche writes the Droite field. Only .Value changes, so the Data
        /// object and its label set in the constructor are kept.
        /// </summary>
        public void SetValeurCaracteristiqueResultanteButeeMobilisable(EnumCoteParoi coteButee, double valeur)
        {
            if (coteButee == EnumCoteParoi.Gauche)
                this.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = valeur;
            else
                this.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = valeur;
        }

        /// <summary>
        /// Uses the same side rule as the method above, applied to the mobilised resultants.
        /// </summary>
        public void SetValeurCaracteristiqueResultanteButeeMobilisee(EnumCoteParoi coteButee, double valeur)
        {
            if (coteButee == EnumCoteParoi.Gauche)
                this.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = valeur;
            else
                this.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = valeur;
        }

        /// <summary>
        /// Finds the first row whose level equals z exactly and returns -1 if none matches. When
        /// estUnDoublon is set, it advances through the following rows with the same level and
        /// returns the last one. For example, levels [0, -1, -1, -2] with z = -1 give 1, or 2 with
        /// estUnDoublon.
        /// </summary>
        public int GetIndexLigneResultatAtZ(Data z, bool estUnDoublon)
        {
            int indexLigne = this.LignesResultats.FindIndex(lg => lg.Niveau.Value == z.Value);

            if (indexLigne > -1)
            {
                if (estUnDoublon)
                {
                    if (indexLigne < this.LignesResultats.Count - 1)
                    {
                        // The walk stops at the end of the list or at the first row whose level
                        // differs, so only an adjacent run of equal levels counts.
                        while (indexLigne < this.LignesResultats.Count - 1 && this.LignesResultats[indexLigne].Niveau.Value == this.LignesResultats[indexLigne + 1].Niveau.Value) { indexLigne++; }
                    }
                }

                return indexLigne;
            }

            return -1;
        }

        /// <summary>
        /// On a miss this returns a fresh default T instead of null, and that row is not added to
        /// LignesResultats. Callers therefore cannot detect a miss by a null check.
        /// </summary>
        public T GetLigneResultatAtZ(Data z, bool estUnDoublon)
        {
            int indexLigne = GetIndexLigneResultatAtZ(z, estUnDoublon);
            if (indexLigne == -1)
                return new T();

            return this.LignesResultats[indexLigne];
        }

        /// <summary>
        /// Unlike the index lookup, this collects every row at level z, wherever it sits in the
        /// list.
        /// </summary>
        public List<T> GetAllLigneResultatAtZ(Data z)
        {
            return this.LignesResultats.FindAll(lg => lg.Niveau.Value == z.Value);
        }
        #endregion

        /// <summary>
        /// Each Data is built by DataHelper.GetInitializedData from the still-null property, a
        /// label, an EnumDataType and a flag. Creating them all here is what lets CalculeMinMax and
        /// the Set methods assign .Value directly.
        /// </summary>
        protected Resultats()
        {
            this.LignesResultats = new List<T>();

            AConverge = false;
            NbIterations = 0;

            ValeurCaracteristiqueResultanteButeeMobiliseeGauche = DataHelper.GetInitializedData(ValeurCaracteristiqueResultanteButeeMobiliseeGauche, "Bt,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueResultanteButeeMobiliseeDroite = DataHelper.GetInitializedData(ValeurCaracteristiqueResultanteButeeMobiliseeDroite, "Bt,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueResultanteButeeMobilisableGauche = DataHelper.GetInitializedData(ValeurCaracteristiqueResultanteButeeMobilisableGauche, "Bm,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueResultanteButeeMobilisableDroite = DataHelper.GetInitializedData(ValeurCaracteristiqueResultanteButeeMobilisableDroite, "Bm,k", EnumDataType.Effort, true);

            ValeurCaracteristiqueDeplacementMin = DataHelper.GetInitializedData(ValeurCaracteristiqueDeplacementMin, "d", EnumDataType.PetiteDistance, false);
            ValeurCaracteristiqueDeplacementMax = DataHelper.GetInitializedData(ValeurCaracteristiqueDeplacementMax, "d", EnumDataType.PetiteDistance, false);

            ValeurCaracteristiqueMomentFlechissantMin = DataHelper.GetInitializedData(ValeurCaracteristiqueMomentFlechissantMin, "M,k", EnumDataType.Moment, true);
            ValeurCaracteristiqueMomentFlechissantMax = DataHelper.GetInitializedData(ValeurCaracteristiqueMomentFlechissantMax, "M,k", EnumDataType.Moment, true);

            ValeurCaracteristiqueEffortTranchantMin = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortTranchantMin, "V,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueEffortTranchantMax = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortTranchantMax, "V,k", EnumDataType.Effort, true);

            ValeurCaracteristiqueEffortDeVouteMin = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortDeVouteMin, "Vv,k", EnumDataType.Pression, false);
            ValeurCaracteristiqueEffortDeVouteMax = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortDeVouteMax, "Vv,k", EnumDataType.Pression, false);

            ValeurCaracteristiqueEffortNormalMin = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortNormalMin, "Vn,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueEffortNormalMax = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortNormalMax, "Vn,k", EnumDataType.Effort, true);

            ValeurCaracteristiquePressionTerreMin = DataHelper.GetInitializedData(ValeurCaracteristiquePressionTerreMin, "Pd,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionTerreMax = DataHelper.GetInitializedData(ValeurCaracteristiquePressionTerreMax, "Pd,k", EnumDataType.Pression, true);

            ValeurCaracteristiquePressionEauMin = DataHelper.GetInitializedData(ValeurCaracteristiquePressionEauMin, "", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionEauMax = DataHelper.GetInitializedData(ValeurCaracteristiquePressionEauMax, "", EnumDataType.Pression, true);

            ValeurCaracteristiqueButeeMobilisableDroiteMax = DataHelper.GetInitializedData(ValeurCaracteristiqueButeeMobilisableDroiteMax, "Pb,k", EnumDataType.Pression, true);
            ValeurCaracteristiqueButeeMobilisableGaucheMax = DataHelper.GetInitializedData(ValeurCaracteristiqueButeeMobilisableGaucheMax, "Pb,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePousseeMobilisableDroiteMax = DataHelper.GetInitializedData(ValeurCaracteristiquePousseeMobilisableDroiteMax, "Pa,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePousseeMobilisableGaucheMax = DataHelper.GetInitializedData(ValeurCaracteristiquePousseeMobilisableGaucheMax, "Pa,k", EnumDataType.Pression, true);

            ValeurRotationMin = DataHelper.GetInitializedData(ValeurRotationMin, "", EnumDataType.Rotation, false);
            ValeurRotationMax = DataHelper.GetInitializedData(ValeurRotationMax, "", EnumDataType.Rotation, false);

            ValeurCaracteristiquePressionDifferentielleMax = DataHelper.GetInitializedData(ValeurCaracteristiquePressionDifferentielleMax, "Pd,k", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionDifferentielleMin = DataHelper.GetInitializedData(ValeurCaracteristiquePressionDifferentielleMin, "Pd,k", EnumDataType.Pression, true);

            // Starting with an empty dictionary lets UpdateReferencesAfterProjectLoad read Count
            // without a null check.
            this.ResultatsEffortsAncrages = new SerializableDictionary<KReaAction, Resultats.ResultatsEffortsAncrage>();

            RapportButeesCaracteristiquesGauche = DataHelper.GetInitializedData(RapportButeesCaracteristiquesGauche, "RapportButeesGauche", EnumDataType.SansUnite, false);
            RapportButeesCaracteristiquesDroite = DataHelper.GetInitializedData(RapportButeesCaracteristiquesDroite, "RapportButeesDroite", EnumDataType.SansUnite, false);
        }

        /// <summary>
        /// Méthode utilisée lors du chargement d'un projet, remplacer les actions de mises en vitesses et les phases par les versions du projet.
        /// </summary>
        /// <param name="phasage"></param>
        public void UpdateReferencesAfterProjectLoad(Phasage phasage)
        {
            // Builds a new dictionary instead of changing keys during enumeration. Each old key's
            // Identifiant finds the action in the Phasage, and the anchorage result value is
            // carried over unchanged.
            if (this.ResultatsEffortsAncrages.Count > 0)
            {
                SerializableDictionary<KReaAction, Resultats.ResultatsEffortsAncrage> newDico = new SerializableDictionary<KReaAction, Resultats.ResultatsEffortsAncrage>();
                foreach (var entree in this.ResultatsEffortsAncrages)
                {
                    KReaAction actionMiseEnVitesse = ActionHelper.GetActionInPhasageByGUID(phasage, entree.Key.Identifiant);
                    newDico.Add(actionMiseEnVitesse, entree.Value);
                }

                this.ResultatsEffortsAncrages = newDico;
            }
        }

        /// <summary>
        /// Returns one [level, value] pair per row, using chart values. With a startValue, rows are
        /// skipped until a row within 0.001 of it whose next row is not, which is the last row of a
        /// run at that level. Each skipped row reduces the array length. For levels [0, 0, -1, -2]
        /// and start 0, row 0 is skipped and rows 1 to 3 are returned.
        /// </summary>
        public double[][] GetDataDictionaryForchart(global::KReaBusinessLibraryV6.Resultats.LigneResultatsELS.EnumColonnesResultats dataToReturn, Data startValue)
        {
            double[][] dataFinal = null;

            int nombreTermes = this.LignesResultats.Count;
            int indexTerme = 0;
            // A null startValue counts as already found, but dataFinal then stays null in this
            // loop. The fallback below therefore returns every row.
            bool isStartValueFound = startValue == null;
            for (int i = 0; i < this.LignesResultats.Count; i++)
            {
                LigneResultatsELS ligne = (LigneResultatsELS)this.LignesResultats[i];
                if (!isStartValueFound)
                {
                    // The check on i excludes the last row, so a startValue that matches only the
                    // last row never starts the series and falls back to the full list.
                    isStartValueFound = Math.Abs(ligne.Niveau.ValueForChartControl - startValue.ValueForChartControl) < 0.001
                        && i != this.LignesResultats.Count - 1
                        && Math.Abs(this.LignesResultats[i + 1].Niveau.ValueForChartControl - startValue.ValueForChartControl) >= 0.001;
                    if (isStartValueFound)
                        dataFinal = new double[nombreTermes][];
                    else
                        nombreTermes--;
                }

                if (isStartValueFound && dataFinal != null)
                {
                    dataFinal[indexTerme] = new double[2];
                    dataFinal[indexTerme][0] = ligne.Niveau.ValueForChartControl;

                    switch (dataToReturn)
                    {
                        // Values of the Gauche columns are negated so that left-side values plot
                        // on the negative side, consistent with the minima in CalculeMinMax.
                        case LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiquePressionHorizontaleGauche:
                        case LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiquePressionEauGauche:
                        case LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiqueButeeMobilisableGauche:
                        case LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiquePousseeMobilisableGauche:
                            dataFinal[indexTerme][1] = -ligne.GetDataColonne(dataToReturn).ValueForChartControl;
                            break;
                        default:
                            dataFinal[indexTerme][1] = ligne.GetDataColonne(dataToReturn).ValueForChartControl;
                            break;
                    }

                    indexTerme++;
                }
            }

            // Reached when the start level was never found or startValue was null. All rows are
            // output with the same sign rule, and an empty list yields a zero-length array.
            if (dataFinal == null)
            {
                nombreTermes = this.LignesResultats.Count;
                indexTerme = 0;
                dataFinal = new double[nombreTermes][];

                for (int i = 0; i < this.LignesResultats.Count; i++, indexTerme++)
                {
                    LigneResultatsELS ligne = (LigneResultatsELS)this.LignesResultats[i];

                    dataFinal[indexTerme] = new double[2];
                    dataFinal[indexTerme][0] = ligne.Niveau.ValueForChartControl;

                    switch (dataToReturn)
                    {
                        case LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiquePressionHorizontaleGauche:
                        case LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiquePressionEauGauche:
                        case LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiqueButeeMobilisableGauche:
                        case LigneResultatsELS.EnumColonnesResultats.ValeurCaracteristiquePousseeMobilisableGauche:
                            dataFinal[indexTerme][1] = -ligne.GetDataColonne(dataToReturn).ValueForChartControl;
                            break;
                        default:
                            dataFinal[indexTerme][1] = ligne.GetDataColonne(dataToReturn).ValueForChartControl;
                            break;
                    }
                }
            }

            return dataFinal;
        }

        /// <summary>
        /// The type is read from the first row only, on the assumption that all rows share it. A
        /// null or empty list gives SansUnite.
        /// </summary>
        public EnumDataType GetColumnDataType(LigneResultatsELS.EnumColonnesResultats column)
        {
            if (this.LignesResultats?.Count > 0)
                return LignesResultats[0].GetDataColonne(column).DataTypeName;

            return EnumDataType.SansUnite;
        }

        /// <summary>
        /// Returns false when the list is null or empty, because the lifted comparison of a null
        /// count with 0 is false. Otherwise it reads the first row's column.
        /// </summary>
        public bool IsPerUnitArea(LigneResultatsELS.EnumColonnesResultats column)
        {
            return ((this.LignesResultats?.Count > 0) && (LignesResultats[0].GetDataColonne(column).IsPerLinearUnitData));
        }

        /// <summary>
        /// Starts from the opposite extreme so that the first row always replaces it. It compares
        /// chart values, not Niveau.Value.
        /// </summary>
        public double GetNiveauMinMax(bool isNiveauMin)
        {
            double niveau = isNiveauMin ? double.MaxValue : double.MinValue;
            foreach (LigneResultatsELS ligne in this.LignesResultats)
            {
                if (isNiveauMin)
                {
                    if (ligne.Niveau.ValueForChartControl < niveau)
                    {
                        niveau = ligne.Niveau.ValueForChartControl;
                    }
                }
                else
                {
                    if (ligne.Niveau.ValueForChartControl > niveau)
                    {
                        niveau = ligne.Niveau.ValueForChartControl;
                    }
                }
            }

            return niveau;
        }

        /// <summary>
        /// A CoefficientMEL action in the parent phase can force the side. Without a phase, without
        /// such an action, or with SelectionAutoCoteButee set, the side whose ratio is smaller
        /// wins. For example, Droite 1.8 against Gauche 2.1 gives Droite, and equal ratios give
        /// Gauche.
        /// </summary>
        public void ActualiseCoteButee(Phase parentPhase = null)
        {
            bool autoCoteButee = true;
            if (parentPhase != null)
            {
                List<KReaAction> actionsCoefficientsMel = ActionHelper.GetListeDesActionsDuType(parentPhase, EnumActions.CoefficientMEL, null);

                if (actionsCoefficientsMel.Count > 0)
                {
                    // Only the first CoefficientMEL action of the phase is considered; any others
                    // are ignored.
                    ActionCoefficientMEL ac = (ActionCoefficientMEL)actionsCoefficientsMel[0];
                    if (!ac.SelectionAutoCoteButee)
                    {
                        autoCoteButee = false;
                        this.CoteButee = ac.CoteButee;
                    }
                }
            }

            if (autoCoteButee)
            {
                // The ratios must have been filled before this runs, because the choice reads
                // their current .Value.
                if (this.RapportButeesCaracteristiquesDroite.Value < this.RapportButeesCaracteristiquesGauche.Value)
                    CoteButee = EnumCoteParoi.Droite;
                else
                    CoteButee = EnumCoteParoi.Gauche;
            }
        }

        #region IChartable Implementation

        /// <summary>
        /// Returns the level of the first row, or null when there are no rows. Passing null to
        /// GetDataDictionaryForchart returns the whole series.
        /// </summary>
        [XmlIgnore]
        public Data StartValue
        {
            get
            {
                if (this.LignesResultats.Count > 0)
                    return this.LignesResultats[0].Niveau;

                return null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Vue commune CombinaisonsSimple et CombinaisonsComplexe
    /// Contient les résultats des combinaisons simples et complexes à partir d'un exécutable des ELS et ELU
    /// </summary>
    public class ResultatsCombinaisons
    {
        /// <summary>
        /// Contient les résultats pour le premier écran en flexion discrétisé (cache d'abord pour METC puis sol d'assise pour METC)
        /// </summary>
        public ResultatsCombinaisonsEcran ResultatEcran1 { get; set; }

        /// <summary>
        /// Contient les résultats pour le deuxième écran en flexion discrétisé (batardeaux aval pour METC)
        /// </summary>
        public ResultatsCombinaisonsEcran ResultatEcran2 { get; set; }

        public void CalculeEnveloppe()
        {

        }

        /// <summary>
        /// Both screen results are created here, so they are non-null right after construction
        /// unless replaced through their setters.
        /// </summary>
        public ResultatsCombinaisons()
        {
            this.ResultatEcran1 = new ResultatsCombinaisonsEcran();
            this.ResultatEcran2 = new ResultatsCombinaisonsEcran();
        }
    }
}
