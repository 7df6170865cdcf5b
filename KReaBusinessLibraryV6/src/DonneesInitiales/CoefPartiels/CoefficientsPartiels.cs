using static KReaBusinessLibraryV6.Configuration;
using KReaBusinessLibraryV6.ConvertibleData;
using System;
using System.Linq;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    /// <summary>
    /// Coefficients partiels
    /// </summary>
    public class CoefficientsPartiels : IEventSource<CoefficientsPartiels>
    {
        #region Properties

        /// <summary>
        /// Coefficients Partiels cas general
        /// <para>Deprecated</para>
        /// </summary>
        [Obsolete]
        public CoefPartCasGeneral CoefPartCasGeneral { get; set; }

        /// <summary>
        /// Coefficients Partiels cas écran/consoles
        /// <para>Deprecated</para>
        /// </summary>
        [Obsolete]
        public CoefPartEcranConsole CoefPartEcranConsole { get; set; }

        /// <summary>
        /// Coefficients Partiels bilan vertical
        /// <para>Deprecated</para>
        /// </summary>
        [Obsolete]
        public CoefPartBilanVertical CoefPartBilanVertical { get; set; }

        /// <summary>
        /// Coefficients Partiels Ancrages de Kranz
        /// <para>Deprecated</para>
        /// </summary>
        [Obsolete]
        public CoefPartKranz CoefPartKranz { get; set; }

        /// <summary>
        /// Coefficient Partiels Méthode MEL - Pondération des efforts déstabilisants
        /// <para>Deprecated</para>
        /// </summary>
        [Obsolete]
        public CoefPartPonderationResistances CoefPartPonderationResistances { get; set; }

        /// <summary>
        /// Nom des Coefficient Partiels utilisés
        /// </summary>
        public ProgramCoefficientsPartiels.EnumCoefficientsPartiels CoefficientsPartielsName { get; set; }

        /// <summary>
        /// Nom des Coefficient Partiels personnalisés utilisés
        /// </summary>
        public ProgramCoefficientsPartiels.EnumCoefficientsPartiels CoefficientsPartielsNamePersonnalized { get; set; }

        /// <summary>
        /// Méthode de pondération des résistances
        /// </summary>
        public ProgramCoefficientsPartiels.EnumMethodePonderationResistances MethodePonderationResistance { get; set; }

        public CoefficientsV4 Coefficients { get; set; }

        public CoefficientsV4 CoefficientsMEL { get; set; }

        #endregion Properties

        #region Constructeurs

        public CoefficientsPartiels()
        {
            this.Coefficients = new CoefficientsV4();
            this.CoefficientsMEL = new CoefficientsV4();
        }

        /// <summary>
        /// Only sets the name. The coefficient values stay at the defaults from CoefficientsV4.
        /// </summary>
        public CoefficientsPartiels(ProgramCoefficientsPartiels.EnumCoefficientsPartiels coefficientsPartielsName) : this()
        {
            this.CoefficientsPartielsName = coefficientsPartielsName;
        }
        #endregion Constructeurs

        #region Methodes Publiques

        /// <summary>
        /// Duplication "Profonde" de l'instance
        /// </summary>
        /// <param name="source"></param>
        public void CopyFrom(CoefficientsPartiels source)
        {
            // Fresh instances are created first, so a null source part leaves default values
            // rather than the old ones. The target never shares objects with the source.
            this.Coefficients = new CoefficientsV4();
            this.CoefficientsMEL = new CoefficientsV4();

            if (source.Coefficients != null)
            {
                this.Coefficients.CopyFrom(source.Coefficients);
            }
            if (source.CoefficientsMEL != null)
            {
                this.CoefficientsMEL.CopyFrom(source.CoefficientsMEL);
            }

            // Only the two names are copied. MethodePonderationResistance and the obsolete members
            // keep their current values.
            this.CoefficientsPartielsName = source.CoefficientsPartielsName;
            this.CoefficientsPartielsNamePersonnalized = source.CoefficientsPartielsNamePersonnalized;
        }
        /// <summary>
        /// Compare les valeurs de cette instance avec celles de l'instance fournie en paramètre
        /// </summary>
        /// <param name="coeffs"></param>
        /// <returns></returns>
        public bool EstEgalA(CoefficientsPartiels coeffs)
        {
            // Compares only the two coefficient sets. Names are ignored, so two differently named
            // sets with equal values count as equal.
            return true
                && this.Coefficients.EstEgalA(coeffs.Coefficients)
                && this.CoefficientsMEL.EstEgalA(coeffs.CoefficientsMEL);
        }
        #endregion  Methodes Publiques

        /// <summary>
        /// Met à jour la propriété CoefficientsPartielsName en fonction de la liste des valeurs prédéfinies.
        /// </summary>
        public void UpdateCoefficientsPartielsNameFromPredefined(EnumProgram programName)
        {
            // The first predefined set with equal values gives both names. Which one wins
            // therefore depends on the order of the predefined collection when two presets share
            // values.
            foreach (CoefficientsPartielsDefaultValues value in ProgramCoefficientsPartiels.Instance.CoefficientsPartielsDefaultValues.Values)
            {
                // Any program value other than Krea is matched against the AMRetain presets.
                var thisCoef = programName == EnumProgram.Krea ? value.KReaCoefficientsPartiels : value.AMRetainCoefficientsPartiels;
                if (this.EstEgalA(thisCoef))
                {
                    this.CoefficientsPartielsName = thisCoef.CoefficientsPartielsName;
                    this.CoefficientsPartielsNamePersonnalized = thisCoef.CoefficientsPartielsName;
                    return;
                }
            }
            // With no preset matched, the current name is remembered as the customized base before
            // switching to Personnalises. A previous Unitaires maps to NF94_282_Eurocode7, and a
            // previous Personnalises keeps its earlier base.
            if (this.CoefficientsPartielsName != ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
            {
                if (this.CoefficientsPartielsName != ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Unitaires)
                {
                    this.CoefficientsPartielsNamePersonnalized = this.CoefficientsPartielsName;
                }
                else
                    this.CoefficientsPartielsNamePersonnalized = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.NF94_282_Eurocode7;
            }
            this.CoefficientsPartielsName = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises;
        }

        #region CoefficientsPartiels - IEventSink Actions
        /// <summary>
        /// Declare an event Updated of type Action<CoefficientsPartiels>. The class is able to invoke a callback Updated after saving its content inside current object when OnNeedSaveTo is called.
        /// </summary>
        public event Action<CoefficientsPartiels> Updated;
        /// <summary>
        /// Declare an event SaveTo of type Action<CoefficientsPartiels>. The class is able to invoke a callback SaveTo when OnNeedSaveTo is called.
        /// </summary>
        public event Action<CoefficientsPartiels> SaveTo;
        /// <summary>
        /// Declare an event ShallUnsubscribe of type Action<CoefficientsPartiels>. The class is able to invoke a callback ShallUnsubscribe when OnDies is called.
        /// </summary>
        public event Action<CoefficientsPartiels> ShallUnsubscribe;
        /// <summary>
        /// Callback called by SET sinks to notify this source that new values have been initialised from these sinks. Callback causes the source to internally save the new values in current object and broadcast the notification of updated values to other sinks. Sinks which shall save their modified values have to call this method before checking for integrity validation
        /// </summary>
        /// <param name="mySinkObject"></param>
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            // Upvalue SaveTo before OnUpdate invokation (avoid null ref because sinks can unsubscribed during ShallSaveTo invokation)
            Action<CoefficientsPartiels> procUpdate = this.SaveTo;
            // SaveTo must have a subscriber here, because it is invoked without a null check.
            procUpdate(this);
            // Call updated if other sink eventually exists and we are sure to have saved every sink content
            if (this.Updated != null)
                this.Updated(this);
            // Avoid redundant notify update of sinks which have just sent update (and therefore already up to date) --> nothing to do there
        }
        /// <summary>
        /// Callback called by Sinks to notify current source that they will die (to avoid fake pointers). This object then invoke ShallUnsubscribe event to get sinks unsubscribed on its own first line
        /// </summary>
        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            // If the last remaining sink invokes OnDies, we know that current implementation is a Source for mySourceType, etc... Useless to test mySourceType, but code robustness in case previous statement is not true anymore
            if (mySourceType == null || mySourceType == this.GetType())
            {
                // At this point, every remaining event subscription is useless (sinks are all notified of my death). Downvalue all so that estimations to unsubscribe is done all by sink event implementation
                Updated = null;
                SaveTo = null;
                // Invoke notification of death to sinks, strictly formatted to ensure they will unsubscribe their callback from current sources
                if (ShallUnsubscribe != null) ShallUnsubscribe(this);
                ShallUnsubscribe = null;
            }
        }
        #endregion CoefficientsPartiels - IEventSink Actions

        /// <summary>
        /// Retourne true si les coefficients partiels sont saisis
        /// </summary>
        internal bool IsValid()
        {
            // Valid only when every required coefficient in both the general and the MEL set is
            // strictly positive.
            return this.CoefficientsMEL.IsValid() && this.Coefficients.IsValid();
        }
    }

    /// <summary>
    /// Holds the predefined values for one standard, as two separate instances: one for each
    /// program. Both carry the same name from the start.
    /// </summary>
    public class CoefficientsPartielsDefaultValues
    {
        public CoefficientsPartiels KReaCoefficientsPartiels { get; set; }

        public CoefficientsPartiels AMRetainCoefficientsPartiels { get; set; }

        public CoefficientsPartielsDefaultValues(ProgramCoefficientsPartiels.EnumCoefficientsPartiels coefficientsPartielsName)
        {
            this.KReaCoefficientsPartiels = new CoefficientsPartiels(coefficientsPartielsName);
            this.AMRetainCoefficientsPartiels = new CoefficientsPartiels(coefficientsPartielsName);
        }
    }
}
