/*
 * Holds one flat set of partial coefficients, each a unitless two-decimal Data created with
 * editing turned off and labelled with its symbol. The constructor and CopyFrom both rebuild the
 * Data objects through InitProperties, so a copy never shares Data with its source; only each
 * Value is carried across. EstEgalA, IsValid and IsEmpty then read those values: exact
 * field-by-field equality, all tested values above zero, and all values at zero. ValeursUnitaires
 * sets the values to 1 in place. CoefficientsPartiels keeps two of these sets and uses EstEgalA to
 * recognise a predefined set and IsValid to validate both sets.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    /// <summary>
    /// Coefficients partiels NF94-282 : Méthode des coefficients partiels (version plate)
    /// </summary>
    public class CoefficientsV4
    {
        #region Properties

        /// <summary>
        /// Pression active du sol
        /// </summary>
        public Data PressionActiveSol { get; set; }

        /// <summary>
        /// Pression de l'eau
        /// </summary>
        public Data PressionEau { get; set; }

        /// <summary>
        /// Poids propre de l'écran
        /// </summary>
        public Data PoidsPropreEcran { get; set; }

        /// <summary>
        /// Charges permanentes favorables du sol
        /// </summary>
        public Data ChargePermanenteFavSol { get; set; }

        /// <summary>
        /// charges permanentes défavorables du sol
        /// </summary>
        [System.Obsolete]
        public Data ChargePermanenteDefSol { get; set; }

        /// <summary>
        /// Charges variables défavorables du sol
        /// </summary>
        public Data ChargeVariableDefSol { get; set; }

        /// <summary>
        /// Charges permanentes favorables de l'ecran
        /// </summary>
        public Data ChargePermanenteFavEcran { get; set; }

        /// <summary>
        /// Charges permanentes défavorables de l'écran
        /// </summary>
        public Data ChargePermanenteDefEcran { get; set; }

        /// <summary>
        /// Charges variables défavorables de l'écran
        /// </summary>
        public Data ChargeVariableDefEcran { get; set; }

        /// <summary>
        /// Efforts sollicitation de butée
        /// </summary>
        public Data EffortsSollicitationsButee { get; set; }

        /// <summary>
        /// Cohésion
        /// </summary>
        public Data Cohesion { get; set; }

        /// <summary>
        /// angle de frottement
        /// </summary>
        public Data AngleFrottement { get; set; }

        /// <summary>
        /// Cu
        /// </summary>
        public Data Gamma_Cu { get; set; }

        /// <summary>
        /// Phi u
        /// </summary>
        public Data Gamma_Phiu { get; set; }

        /// <summary>
        /// Pression passive du sol pour la phase durable
        /// </summary>
        public Data PressionPassiveSolPhaseDurable { get; set; }

        /// <summary>
        /// Pression passive du sol pour la phase provisoire
        /// </summary>
        public Data PressionPassiveSolPhaseProvisoire { get; set; }

        /// <summary>
        /// Résistance aux appuis
        /// </summary>
        public Data ResistanceAppuis { get; set; }

        /// <summary>
        /// Effort d'ancrage déstabilisant
        /// </summary>
		public Data EffortAncrageDestabilisant { get; set; }

        #endregion Properties

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public CoefficientsV4()
        {
            // Builds the Data objects before anything else, so the other methods can read their
            // Value straight after construction.
            this.InitProperties();
        }
        #endregion Constructeurs

        #region Méthodes Privées

        /// <summary>
        /// Initialiser les propriétés de la classe avec des valeurs par défaut
        /// </summary>
        private void InitProperties()
        {
            // Passed to each Data built below. CopyFrom re-runs this method, so a copy is also
            // created non-editable whatever the source's own flag was.
            const bool isEditable = false;
            // Used only as the label of PressionActiveSol. The other labels are written inline.
            const string sensDelta = "YF,pa";

            this.PressionActiveSol = new Data(sensDelta, EnumDataType.SansUnite2Decimales, isEditable);
            this.PressionEau = new Data("YF,pw", EnumDataType.SansUnite2Decimales, isEditable);
            this.PoidsPropreEcran = new Data("YF,W", EnumDataType.SansUnite2Decimales, isEditable);

            // ChargePermanenteFavSol and ChargePermanenteFavEcran get the same label, as do the
            // two ChargeVariableDef entries and the two PressionPassiveSol entries. Labels are
            // therefore not unique, and a coefficient cannot be told apart from another by its
            // label alone.
            this.ChargePermanenteFavSol = new Data("YF,Gfav", EnumDataType.SansUnite2Decimales, isEditable);
            this.ChargeVariableDefSol = new Data("YF,Qunf", EnumDataType.SansUnite2Decimales, isEditable);

            this.ChargePermanenteFavEcran = new Data("YF,Gfav", EnumDataType.SansUnite2Decimales, isEditable);
            this.ChargePermanenteDefEcran = new Data("YF,Gunf", EnumDataType.SansUnite2Decimales, isEditable);
            this.ChargeVariableDefEcran = new Data("YF,Qunf", EnumDataType.SansUnite2Decimales, isEditable);

            this.EffortsSollicitationsButee = new Data("YE", EnumDataType.SansUnite2Decimales, isEditable);

            this.Cohesion = new Data("YM,c", EnumDataType.SansUnite2Decimales, isEditable);
            this.AngleFrottement = new Data("YM,phi", EnumDataType.SansUnite2Decimales, isEditable);
            this.Gamma_Cu = new Data("YM,cu", EnumDataType.SansUnite2Decimales, isEditable);
            this.Gamma_Phiu = new Data("YM,phiu", EnumDataType.SansUnite2Decimales, isEditable);

            this.PressionPassiveSolPhaseDurable = new Data("YR,pb", EnumDataType.SansUnite2Decimales, isEditable);
            this.PressionPassiveSolPhaseProvisoire = new Data("YR,pb", EnumDataType.SansUnite2Decimales, isEditable);
            this.ResistanceAppuis = new Data("YR,anc", EnumDataType.SansUnite2Decimales, isEditable);
            this.EffortAncrageDestabilisant = new Data("YR,krz", EnumDataType.SansUnite2Decimales, isEditable);
        }
        #endregion Méthodes Privées

        #region Méthodes Publiques

        /// <summary>
        ///  Duplication "Profonde" de l'instance
        /// </summary>
        /// <param name="coefV4"></param>
        public void CopyFrom(CoefficientsV4 coefV4)
        {
            // Replaces the Data objects of this instance before copying, so this instance and the
            // source never share a Data object. Anything still holding one of this instance's
            // earlier Data objects will not see the copied values. coefV4 must not be null, or the
            // first read below throws a NullReferenceException.
            this.InitProperties();

            // Only Value is taken from the source. The label, data type and editable flag come
            // from InitProperties.
            this.PressionActiveSol.Value = coefV4.PressionActiveSol.Value;
            this.PressionEau.Value = coefV4.PressionEau.Value;
            this.PoidsPropreEcran.Value = coefV4.PoidsPropreEcran.Value;

            this.ChargePermanenteFavSol.Value = coefV4.ChargePermanenteFavSol.Value;
            this.ChargeVariableDefSol.Value = coefV4.ChargeVariableDefSol.Value;

            this.ChargePermanenteFavEcran.Value = coefV4.ChargePermanenteFavEcran.Value;
            this.ChargePermanenteDefEcran.Value = coefV4.ChargePermanenteDefEcran.Value;
            this.ChargeVariableDefEcran.Value = coefV4.ChargeVariableDefEcran.Value;
            this.EffortsSollicitationsButee.Value = coefV4.EffortsSollicitationsButee.Value;

            this.Cohesion.Value = coefV4.Cohesion.Value;
            this.Gamma_Cu.Value = coefV4.Gamma_Cu.Value;

            this.Gamma_Phiu.Value = coefV4.Gamma_Phiu.Value;
            this.AngleFrottement.Value = coefV4.AngleFrottement.Value;
            this.PressionPassiveSolPhaseDurable.Value = coefV4.PressionPassiveSolPhaseDurable.Value;
            this.PressionPassiveSolPhaseProvisoire.Value = coefV4.PressionPassiveSolPhaseProvisoire.Value;
            this.ResistanceAppuis.Value = coefV4.ResistanceAppuis.Value;
            this.EffortAncrageDestabilisant.Value = coefV4.EffortAncrageDestabilisant.Value;
        }

        /// <summary>
        /// Compare les valeurs de cette instance avec celles de l'instance fournie en paramètre
        /// </summary>
        /// <param name="coefV4"></param>
        /// <returns></returns>
        public bool EstEgalA(CoefficientsV4 coefV4)
        {
            // Each line ANDs one more comparison into returnValue, so after the first mismatch the
            // later comparisons are short-circuited and the result stays false. Comparisons are
            // exact ==, with no tolerance. For example, if only PressionEau differs, the method
            // returns false. UpdateCoefficientsPartielsNameFromPredefined then finds no matching
            // predefined set and names the coefficients Personnalises.
            var returnValue = true;
            returnValue = returnValue && this.PressionActiveSol.Value == coefV4.PressionActiveSol.Value;
            returnValue = returnValue && this.PressionEau.Value == coefV4.PressionEau.Value;
            returnValue = returnValue && this.PoidsPropreEcran.Value == coefV4.PoidsPropreEcran.Value;
            returnValue = returnValue && this.ChargePermanenteFavSol.Value == coefV4.ChargePermanenteFavSol.Value;
            returnValue = returnValue && this.ChargeVariableDefSol.Value == coefV4.ChargeVariableDefSol.Value;
            returnValue = returnValue && this.ChargePermanenteFavEcran.Value == coefV4.ChargePermanenteFavEcran.Value;
            returnValue = returnValue && this.ChargePermanenteDefEcran.Value == coefV4.ChargePermanenteDefEcran.Value;
            returnValue = returnValue && this.ChargeVariableDefEcran.Value == coefV4.ChargeVariableDefEcran.Value;
            returnValue = returnValue && this.EffortsSollicitationsButee.Value == coefV4.EffortsSollicitationsButee.Value;
            returnValue = returnValue && this.Cohesion.Value == coefV4.Cohesion.Value;
            returnValue = returnValue && this.AngleFrottement.Value == coefV4.AngleFrottement.Value;
            returnValue = returnValue && this.Gamma_Cu.Value == coefV4.Gamma_Cu.Value;
            returnValue = returnValue && this.Gamma_Phiu.Value == coefV4.Gamma_Phiu.Value;
            returnValue = returnValue && this.PressionPassiveSolPhaseDurable.Value == coefV4.PressionPassiveSolPhaseDurable.Value;
            returnValue = returnValue && this.PressionPassiveSolPhaseProvisoire.Value == coefV4.PressionPassiveSolPhaseProvisoire.Value;
            returnValue = returnValue && this.ResistanceAppuis.Value == coefV4.ResistanceAppuis.Value;
            returnValue = returnValue && this.EffortAncrageDestabilisant.Value == coefV4.EffortAncrageDestabilisant.Value;
            return returnValue;
        }

        /// <summary>
        /// Retourne true si les coefficients sont renseignés
        /// </summary>
        internal bool IsValid()
        {
            // The leading true lets every condition be written as an identical && line. Each
            // tested value must be strictly greater than 0, so a value left at 0, as in a set for
            // which IsEmpty is true, makes the set invalid. CoefficientsPartiels.IsValid requires
            // both of its sets to pass this test.
            return true
                && this.PressionActiveSol.Value > 0
                && this.PressionEau.Value > 0
                && this.PoidsPropreEcran.Value > 0

                && this.ChargePermanenteFavSol.Value > 0
                && this.ChargeVariableDefSol.Value > 0

                && this.ChargePermanenteFavEcran.Value > 0
                && this.ChargePermanenteDefEcran.Value > 0
                && this.ChargeVariableDefEcran.Value > 0
                && this.EffortsSollicitationsButee.Value > 0

                && this.AngleFrottement.Value > 0
                && this.Gamma_Cu.Value > 0
                && this.Cohesion.Value > 0

                && this.PressionPassiveSolPhaseDurable.Value > 0
                && this.PressionPassiveSolPhaseProvisoire.Value > 0
                && this.ResistanceAppuis.Value > 0
                && this.EffortAncrageDestabilisant.Value > 0;
        }

        /// <summary>
        /// Returns true only when every value listed below is exactly 0. A single nonzero value,
        /// such as Cohesion at 1.5, makes it false.
        /// </summary>
        public bool IsEmpty()
        {
            return this.PressionActiveSol.Value == 0
                && this.PressionEau.Value == 0
                && this.PoidsPropreEcran.Value == 0

                && this.ChargePermanenteFavSol.Value == 0
                && this.ChargeVariableDefSol.Value == 0

                && this.ChargePermanenteFavEcran.Value == 0
                && this.ChargePermanenteDefEcran.Value == 0
                && this.ChargeVariableDefEcran.Value == 0
                && this.EffortsSollicitationsButee.Value == 0

                && this.AngleFrottement.Value == 0
                && this.Gamma_Cu.Value == 0
                && this.Gamma_Phiu.Value == 0
                && this.Cohesion.Value == 0

                && this.PressionPassiveSolPhaseDurable.Value == 0
                && this.PressionPassiveSolPhaseProvisoire.Value == 0
                && this.ResistanceAppuis.Value == 0
                && this.EffortAncrageDestabilisant.Value == 0;
        }

        /// <summary>
        /// Writes 1 into the existing Data objects rather than creating new ones, unlike CopyFrom,
        /// so references already held to these Data objects see the new values. Each value tested
        /// by IsValid is set here. Two sets that have both been through this method compare equal
        /// with EstEgalA.
        /// </summary>
        public void ValeursUnitaires()
        {
            this.PressionActiveSol.Value = 1;
            this.PressionEau.Value = 1;
            this.PoidsPropreEcran.Value = 1;

            this.ChargePermanenteFavSol.Value = 1;
            this.ChargeVariableDefSol.Value = 1;

            this.ChargePermanenteFavEcran.Value = 1;
            this.ChargePermanenteDefEcran.Value = 1;
            this.ChargeVariableDefEcran.Value = 1;
            this.EffortsSollicitationsButee.Value = 1;

            this.AngleFrottement.Value = 1;
            this.Cohesion.Value = 1;
            this.Gamma_Cu.Value = 1;
            this.Gamma_Phiu.Value = 1;

            this.PressionPassiveSolPhaseDurable.Value = 1;
            this.PressionPassiveSolPhaseProvisoire.Value = 1;
            this.ResistanceAppuis.Value = 1;
            this.EffortAncrageDestabilisant.Value = 1;
        }
        #endregion Méthodes Publiques
    }
}
