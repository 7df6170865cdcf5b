/*
 * Models a Caquot surcharge that carries only a pressure q. Its application level is not stored
 * but is read on demand from the ground level of the parent phase on the application side.
 * Validation only requires q to be strictly positive.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions
{
	public class ActionSurchargeCaquot : KReaAction
	{
		private void InitInfo()
		{
			TypeAction = EnumActions.SurchargeCaquot;
			ValeurSurcharge = new Data("q", EnumDataType.Pression);
		}

		public Data ValeurSurcharge { get; set; }

		/// <summary>
		/// Recomputed on every read and excluded from XML serialization; it is null when there is
		/// no parent phase.
		/// </summary>
		[XmlIgnore]
		public Data Niveau
		{
			get
			{
				Data result = null;
				if (ParentPhase != null)
				{
					result = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase, true, true, false, 0);
				}
				return result;
			}
		}

		public ActionSurchargeCaquot()
		{
		}

		/// <summary>
		/// Nothing to transpose, since no level is stored.
		/// </summary>
		public override void Transpose(double refValue)
		{
		}

		public ActionSurchargeCaquot(Phase parentPhase)
		{
			InitInfo();
			ParentPhase = parentPhase;
		}

		public override bool CheckIntegrity()
		{
			ErrorMessages.Clear();
			Data data = DataHelper.CheckDataFormat(ValeurSurcharge, ErrorMessages);
			if (!DataHelper.IsNullOrVoid(data))
			{
				ValeurSurcharge.CopyFrom(data);
				if (data.Value <= 0.0)
				{
					AddError(ValeurSurcharge, "CommonErrors.SurchargeInfZero");
				}
			}
			return !HasError;
		}

		public override List<string> GetStringToPrint(bool forElu)
		{
			// Reads Niveau.DisplayUnitAndValue, which throws when ParentPhase is null because
			// Niveau is then null.
			return new List<string>
			{
				$"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls]} ",
				$"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauApplication", LocalizedGroup.Controls]} {Niveau.DisplayUnitAndValue}",
				$"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurSurcharge", LocalizedGroup.Controls]} {ValeurSurcharge.DisplayUnitAndValue}"
			};
		}

		public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
		{
			InitInfo();
			// InitInfo creates a new ValeurSurcharge first, so any previous q is replaced by the
			// value at index 1.
			ValeurSurcharge.Value = oLine.ParametreValueConverted(1, EnumDataType.Pression);
		}

		public override string GetLocalizedActionName()
		{
			return TypeAction.LocalizedString();
		}
	}
}
