/*
 * Wraps the Kerisel-Absi coefficient choice for three kinds of medium and turns the selected
 * inputs into an inclined or horizontal earth-pressure coefficient. The medium passed in decides
 * which sub-assistant is read: AssistantKa for poussée in a heavy medium, AssistantKp for butée in
 * a heavy medium, and AssistantNonPesant otherwise. CheckIntegrity validates the selected medium's
 * inputs, writes them back and fills the inherited ErrorMessages, so it belongs before the
 * getters. GetValeurRetenueHorizontale calls GetValeurRetenueInclinee, which passes four inputs to
 * an IKeriselAbsiReader and records the kind of result returned in LastResultCalculationType.
 */
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Holds the inputs of all three media at once, so changing TypeMilieuSelectionne keeps the
    /// values already entered for the other media.
    /// </summary>
    public class AssistantKeriselAbsi : AssistantCoefficientPousseeButee
    {
        public enum EnumTypeMilieu
        {
            ButeeMilieuPesant,
            PousseeMilieuPesant,
            MilieuNonPesant
        }

        #region Datas

        /// <summary>
        /// A newly constructed assistant starts on butée in a heavy medium.
        /// </summary>
        public const EnumTypeMilieu TypeMilieuDefaultValue = EnumTypeMilieu.ButeeMilieuPesant;
        public EnumTypeMilieu TypeMilieuSelectionne { get; set; }
        public AssistantKeriselAbsiButeePoussee AssistantKa { get; set; }
        public AssistantKeriselAbsiButeePoussee AssistantKp { get; set; }
        public AssistantKeriselAbsiNonPesant AssistantNonPesant { get; set; }
        /// <summary>
        /// Set only by CalculateValeurRetenueInclinee from the reader's return value; a call whose
        /// inputs are void leaves the previous value in place.
        /// </summary>
        public EnumTypeResultatKerisel LastResultCalculationType { get; set; }

        #endregion //Datas

        #region Constructors

        public AssistantKeriselAbsi()
            : base()
        {
            // Stays NonInterpole until a reader reports another result kind.
            LastResultCalculationType = EnumTypeResultatKerisel.NonInterpole;
            TypeMilieuSelectionne = TypeMilieuDefaultValue;
            AssistantKa = new AssistantKeriselAbsiButeePoussee();
            AssistantKp = new AssistantKeriselAbsiButeePoussee();
            AssistantNonPesant = new AssistantKeriselAbsiNonPesant();
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// Sub-assistants are rebuilt as fresh objects and filled from the source, so this instance
        /// never holds the source's sub-assistant references; a null sub-assistant in the source
        /// leaves the current one in place rather than nulling it.
        /// </summary>
        public void CopyFrom(AssistantKeriselAbsi source)
        {
            LastResultCalculationType = source.LastResultCalculationType;
            TypeMilieuSelectionne = source.TypeMilieuSelectionne;
            if (source.AssistantKa != null)
            {
                AssistantKa = new AssistantKeriselAbsiButeePoussee();
                AssistantKa.CopyFrom(source.AssistantKa);
            }
            if (source.AssistantKp != null)
            {
                AssistantKp = new AssistantKeriselAbsiButeePoussee();
                AssistantKp.CopyFrom(source.AssistantKp);
            }
            if (source.AssistantNonPesant != null)
            {
                AssistantNonPesant = new AssistantKeriselAbsiNonPesant();
                AssistantNonPesant.CopyFrom(source.AssistantNonPesant);
            }
            // Validation messages are copied as well, so the copy reports the same errors as the
            // source.
            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        #endregion //Methods

        #region implémentation Interface IAssistantPousseeButee

        public override bool CheckIntegrity()
        {
            // Cleared first because the Ka and Kp CheckIntegrity calls only append to the list
            // they receive.
            ErrorMessages.Clear();

            Data angleFrottementSol = null;
            Data angleSurfaceLibreEcran = null;
            Data oblQ = null;
            Data oblConst = null;

            // Only the selected medium's inputs are validated; values held for the other media can
            // be invalid without adding any message.
            if (TypeMilieuSelectionne.Equals(EnumTypeMilieu.MilieuNonPesant))
            {
                oblQ = DataHelper.CheckDataFormat(AssistantNonPesant.ObliquiteChargeQ, ErrorMessages);
                oblConst = DataHelper.CheckDataFormat(AssistantNonPesant.ObliquiteContraintesPousseeButee, ErrorMessages);
                angleFrottementSol = DataHelper.CheckDataFormat(AssistantNonPesant.AngleFrottementSolCalcul, ErrorMessages);
                angleSurfaceLibreEcran = DataHelper.CheckDataFormat(AssistantNonPesant.AngleSurfaceLibreEcranCalcul, ErrorMessages);

                // Each checked value is written back only when it is not void, so a void result
                // leaves the field's previous content untouched.
                if (!DataHelper.IsNullOrVoid(oblQ))
                {
                    AssistantNonPesant.ObliquiteChargeQ.CopyFrom(oblQ);
                }
                if (!DataHelper.IsNullOrVoid(oblConst))
                {
                    AssistantNonPesant.ObliquiteContraintesPousseeButee.CopyFrom(oblConst);
                }
                if (!DataHelper.IsNullOrVoid(angleFrottementSol))
                {
                    AssistantNonPesant.AngleFrottementSolCalcul.CopyFrom(angleFrottementSol);
                }
                if (!DataHelper.IsNullOrVoid(angleSurfaceLibreEcran))
                {
                    AssistantNonPesant.AngleSurfaceLibreEcranCalcul.CopyFrom(angleSurfaceLibreEcran);
                }
            }
            else
            {
                // For either heavy medium, both Ka and Kp are checked, whichever of the two is
                // selected.
                AssistantKa.CheckIntegrity(ErrorMessages);
                AssistantKp.CheckIntegrity(ErrorMessages);
            }

            // The result follows the inherited HasError after the messages collected above.
            return (!HasError);
        }

        /// <summary>
        /// Calcul la valeur inclinée du coefficient (Kažc, Ka-δc, Kpžc ou Kp+δc)
        /// Avec prise en compte des valeurs arrondies à l'inférieur lors des calculs
        /// </summary>
        /// <param name="typeMilieu"></param>
        /// <param name="reader"></param>
        /// <returns></returns>
        public Data GetValeurRetenueInclinee(EnumTypeMilieu typeMilieu, IKeriselAbsiReader reader)
        {
            // res starts at 1, and that value is returned when no branch runs, for example a heavy
            // medium whose φ' is zero or negative.
            Data res = new Data("kay/kpy", 1, EnumDataType.SansUnite);
            // The argument order differs per medium: non-heavy passes φ', Ω, α and δ; heavy passes
            // β/φ', δ/φ', λ and φ'. The reader receives typeMilieu to tell the two layouts apart.
            if (typeMilieu == EnumTypeMilieu.MilieuNonPesant)
            {
                res.CopyFrom(CalculateValeurRetenueInclinee(typeMilieu, AssistantNonPesant.AngleFrottementSolCalcul, AssistantNonPesant.AngleSurfaceLibreEcranCalcul, AssistantNonPesant.ObliquiteChargeQ,
                    AssistantNonPesant.ObliquiteContraintesPousseeButee,
                    reader));
            }
            else if (typeMilieu == EnumTypeMilieu.PousseeMilieuPesant && AssistantKa.AngleFrottementSol.Value > 0)
            {
                res.CopyFrom(CalculateValeurRetenueInclinee(typeMilieu, AssistantKa.RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul,
                    AssistantKa.RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul,
                    AssistantKa.AngleEcranVerticale, AssistantKa.AngleFrottementSol, reader));
            }
            else if (typeMilieu == EnumTypeMilieu.ButeeMilieuPesant && AssistantKp.AngleFrottementSol.Value > 0)
            {
                res.CopyFrom(CalculateValeurRetenueInclinee(typeMilieu, AssistantKp.RapportInclinaisonSurfaceLibreOASurAngleFrottementCalcul,
                    AssistantKp.RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul,
                    AssistantKp.AngleEcranVerticale, AssistantKp.AngleFrottementSol, reader));
            }
            return res;
        }


        /// <summary>
        /// Calcul la valeur horizontale du coefficient (Kažh, Ka-δch, Kpžh ou Kp+δch)
        /// Avec prise en compte des valeurs arrondies à l'inférieure
        /// </summary>
        /// <param name="typeMilieu"></param>
        /// <param name="reader"></param>
        /// <returns></returns>
        public Data GetValeurRetenueHorizontale(EnumTypeMilieu typeMilieu, IKeriselAbsiReader reader)
        {
            // Starts at 1 and keeps that value when no projection below is applied.
            Data res = new Data("kay/kpy", 1, EnumDataType.SansUnite);

            Data resInclinee = GetValeurRetenueInclinee(typeMilieu, reader);
            // If the inclined lookup came back void because one of its inputs was void, res is
            // returned with its initial value.
            if (!DataHelper.IsNullOrVoid(resInclinee))
            {
                if (typeMilieu == EnumTypeMilieu.MilieuNonPesant)
                {
                    // In a non-heavy medium, δ is read directly in degrees. For example, an
                    // inclined value of 0.5 with δ = 20° gives 0.5·cos(20°) ≈ 0.47.
                    double delta = Tools.DegreesToRadians(AssistantNonPesant.ObliquiteContraintesPousseeButee.Value);
                    res.Value = resInclinee.Value * System.Math.Cos(delta);
                }
                else
                {
                    AssistantKeriselAbsiButeePoussee assistant;

                    if (typeMilieu == EnumTypeMilieu.PousseeMilieuPesant)
                    {
                        assistant = AssistantKa;
                    }
                    else
                    {
                        assistant = AssistantKp;
                    }

                    // In a heavy medium, δ is rebuilt as φ'·(δ/φ'). For example, φ' = 30° and δ/φ'
                    // = 0.667 give δ ≈ 20°, so the horizontal value is about 0.94 times the
                    // inclined one. When φ' ≤ 0, res keeps its initial value.
                    if (assistant.AngleFrottementSol.Value > 0)
                    {
                        double phiPrime = Tools.DegreesToRadians(assistant.AngleFrottementSol.Value);
                        double rapportDeltaPhi = assistant.RapportObliquiteContraintesPousseeButeeSurAngleFrottementCalcul.Value;
                        res.Value = resInclinee.Value * System.Math.Cos(phiPrime * rapportDeltaPhi);
                    }
                }
            }
            return res;
        }


        /// <summary>
        /// Calcul la valeur inclinée du coefficient (Kažc, Ka-δc, Kpžc ou Kp+δc)
        /// Avec prise en compte des valeurs arrondies à l'inférieure
        /// </summary>
        /// <param name="typeMilieu"></param>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <param name="data3"></param>
        /// <param name="data4"></param>
        /// <param name="reader"></param>
        /// <returns></returns>
        private Data CalculateValeurRetenueInclinee(EnumTypeMilieu typeMilieu, Data data1, Data data2, Data data3, Data data4, IKeriselAbsiReader reader)
        {
            // res has no value set here; when any input is void it is returned that way, and
            // LastResultCalculationType is left untouched.
            Data res = new Data("kay/kpy", EnumDataType.SansUnite);
            if (!DataHelper.IsNullOrVoid(data1) && !DataHelper.IsNullOrVoid(data2) && !DataHelper.IsNullOrVoid(data3) && !DataHelper.IsNullOrVoid(data4))
            {
                // The reader replaces res through its out parameter and returns the result kind,
                // such as whether the value is interpolated.
                LastResultCalculationType = reader.GetData(typeMilieu, data1.Value, data2.Value, data3.Value, data4.Value, out res);
            }
            return res;
        }

        #endregion //implémentation Interface IAssistantPousseeButee
    }
}
