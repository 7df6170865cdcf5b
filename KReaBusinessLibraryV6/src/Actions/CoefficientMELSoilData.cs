/*
 * Holds the ELU method coefficients applied to one soil on one side of the wall: friction angle,
 * cohesion, cohesion increment, passive coefficients and passive obliquity. It validates these
 * values and formats them for printing. CheckIntegrity re-initialises the Data members,
 * range-checks the obliquity, then parses the other fields, collecting errors in ErrorMessages,
 * which HasError reads. CompareForActionPanel orders instances with backfill soils first, then by
 * soil top level.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Assistants;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Classe regroupant les informations et méthodes relatives aux coefficients de de la méthode ELU
    /// </summary>
	public class CoefficientMELSoilData : ISoilModifier
	{
        public Soil SolModifie { get; set; }
        public EnumCoteParoi CoteApplication { get; set; }
        public int NumeroSol { get; set; }
        /// <summary>
        /// The side is appended only for a modified soil outside the backfill, using its localized
        /// enum name; SolModifie must be set before this is read.
        /// </summary>
        public string NomSol
        {
            get
            {
                string nomSol = SolModifie.Nom;
                if (!SolModifie.IsInRemblai && SolModifie.IsModified)
                {
                    nomSol = string.Format("{0} - {1}", nomSol, Project.Localizer[System.Enum.GetName(typeof(EnumCoteParoi), CoteApplication), LocalizedGroup.Enumerations]);
                }
                return nomSol;
            } }

		public Data AngleFrottement { get; set; }
		public Data Cohesion { get; set; }
        public Data IncrementCohesion { get; set; }
		public Data CoefficientPousseePassiveHorizontale { get; set; }
		public Data CoefficientButeeAppliqueCohesion { get; set; }
		public Data ObliquiteContrainteButee { get; set; }
		public AssistantKayKpy AssistantKayKpy { get; set; }
        public AssistantKacKpc AssistantKpc { get; set; }
        public ErrorMessages ErrorMessages { get; set; }
        public bool HasError
        {
            get { return ErrorMessages.HasError; }
        }
        public bool IsUpdatedFromProjectSoils { get; set; }



		/// <summary>
		/// Constructeur par défaut
		/// </summary>
		public CoefficientMELSoilData()
		{
            // Defaults are no soil number (-1), no soil and both sides; the Kay/Kpy assistant is
            // created while the Kpc assistant starts null.
            NumeroSol = -1;
            SolModifie = null;
            CoteApplication = EnumCoteParoi.GaucheEtDroite;

            InitDataMembers();

            AssistantKayKpy = new AssistantKayKpy();
            AssistantKpc = null;

            ErrorMessages = new ErrorMessages();
		}

		/// <summary>
		/// Initialisation des Data En fonction des DataMembers
		/// </summary>
		private void InitDataMembers()
		{
			CoefficientPousseePassiveHorizontale = DataHelper.GetInitializedData(CoefficientPousseePassiveHorizontale, "kpγ(cb)", EnumDataType.SansUnite, false);
			CoefficientButeeAppliqueCohesion = DataHelper.GetInitializedData(CoefficientButeeAppliqueCohesion, "kpc(cb)", EnumDataType.SansUnite, false);
			ObliquiteContrainteButee = DataHelper.GetInitializedData(ObliquiteContrainteButee, "dp(cb)/φ", EnumDataType.SansUnite, false);
			AngleFrottement = DataHelper.GetInitializedData(AngleFrottement, "phi(cb)", EnumDataType.Angle, false);
			Cohesion = DataHelper.GetInitializedData(Cohesion, "c(cb)", EnumDataType.Cohesion, false);
            IncrementCohesion = DataHelper.GetInitializedData(IncrementCohesion, "dc(cb)", EnumDataType.IncrementCohesion, false);
        }

		/// <summary>
		/// Vérification si un Data qui ne peut pas être nul est égal à null ce qui
		/// signifie qu'il n'est pas probablement pas correctement rentré par
		/// l'utilisateur
		/// </summary>
		/// <param name="data"></param>
		private void CheckMandatoryData(Data data)
		{
			// A usable parsed value replaces the stored one; otherwise the input text is cleared,
			// and any format problems stay recorded by CheckDataFormat.
			Data dataCheck = DataHelper.CheckDataFormat(data, ErrorMessages);
			if (!DataHelper.IsNullOrVoid(dataCheck))
			{
				data.CopyFrom(dataCheck);
			}
			else
			{
				data.InputString = null;
			}
		}

		/// <summary>
		/// Fonction de vérification de la donnée entrée dans le module
		/// </summary>
		/// <returns>Retourne false si il y a des erreurs, sinon true.</returns>
		public bool CheckIntegrity()
		{
			ErrorMessages.Clear();
			InitDataMembers();
			// The obliquity ratio dp/φ must lie within [-1, 1]: 0.5 is copied back, while 1.2 adds
			// DeltaPPhiHorsLimite and leaves the stored value unchanged.
			Data dataObliquiteContrainteButee = DataHelper.CheckDataFormat(ObliquiteContrainteButee, ErrorMessages);
			if (!DataHelper.IsNullOrVoid(dataObliquiteContrainteButee))
			{
				if (dataObliquiteContrainteButee.Value < -1 || dataObliquiteContrainteButee.Value > 1)
				{
					AddError(ObliquiteContrainteButee, ("CoefficientMELPanel.DeltaPPhiHorsLimite"));
				}
				else
				{
					ObliquiteContrainteButee.CopyFrom(dataObliquiteContrainteButee);
				}
			}
			else
			{
				ObliquiteContrainteButee.InputString = null;
			}

			// The remaining five fields follow the same parse-and-copy rule.
			CheckMandatoryData(CoefficientPousseePassiveHorizontale);
			CheckMandatoryData(CoefficientButeeAppliqueCohesion);
			CheckMandatoryData(AngleFrottement);
			CheckMandatoryData(Cohesion);
            CheckMandatoryData(IncrementCohesion);

			return !HasError;
		}

		/// <summary>
		/// Ajout d'un message d'erreur lier à un Data
		/// </summary>
		/// <param name="data"></param>
		/// <param name="message"></param>
		public void AddError(Data data, string message)
		{
			// The message goes to the object's list and, when a Data is given, also to that Data's
			// own list.
			ErrorMessages.Add(message);
			if (data != null) data.ErrorMessages.Add(message);
		}

        /// <summary>
        /// Nulls sort after non-null entries, backfill soils before initial soils, and anything
        /// else falls back to soil top level; for example (null, x) returns 1.
        /// </summary>
        public static int CompareForActionPanel(Project project ,CoefficientMELSoilData coeff1, CoefficientMELSoilData coeff2)
        {
            if (coeff1 == null && coeff2 == null)
                return 0;

            if (coeff1 == null || coeff2 == null)
            {
                if (coeff1 != null)
                    return -1;
                return 1;
            }
            else
            {
                if (coeff1.SolModifie.IsInRemblai && !coeff2.SolModifie.IsInRemblai)
                    return -1;

                if (!coeff1.SolModifie.IsInRemblai && coeff2.SolModifie.IsInRemblai)
                    return 1;

                return Soil.CompareSoilDataByNiveauToit(project, coeff1.SolModifie, coeff2.SolModifie);
            }
        }

        /// <summary>
        /// Inline mode ends lines without CRLF and indents the two coefficient lines one tab
        /// instead of two; the soil name and the obliquity line keep fixed indents of 1 and 2.
        /// </summary>
        public List<string> GetStringToPrint(bool inline)
		{
            List<string> toPrint = new List<string>();
            string formatMotif = inline ? "{0} {1}" : "{0} {1}\r\n";
            int indentationLevel = inline ? 1 : 2;

            toPrint.Add(ExtensionMethods.AddTab(string.Format("{0}\r\n", NomSol), 1));
            toPrint.Add(ExtensionMethods.AddTab(string.Format(formatMotif, Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.ObliquiteContrainteButee", GetType().Name.ToString()), LocalizedGroup.Controls], ObliquiteContrainteButee.DisplayUnitAndValue), 2));
            toPrint.Add(ExtensionMethods.AddTab(string.Format(formatMotif, Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CoefficientPousseePassiveHorizontale", GetType().Name.ToString()), LocalizedGroup.Controls], CoefficientPousseePassiveHorizontale.DisplayUnitAndValue), indentationLevel));
            toPrint.Add(ExtensionMethods.AddTab(string.Format(formatMotif, Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.CoefficientButeeAppliqueCohesion", GetType().Name.ToString()), LocalizedGroup.Controls], CoefficientButeeAppliqueCohesion.DisplayUnitAndValue), indentationLevel));

            return toPrint;
		}
	}
}
