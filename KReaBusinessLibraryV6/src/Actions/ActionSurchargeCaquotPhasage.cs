/*
 * Models a phased Caquot surcharge: a pressure q applied at level z on one side of the wall, which
 * can be activated, modified or deactivated phase by phase. CheckIntegrity validates the values.
 * In the initial phase it requires a matching action on the opposite side. Under the AMRetain
 * program, an automatically generated action takes the side of a preceding excavation or backfill
 * and inherits the last q on that side, z is forced to the ground level, and an active slope/berm
 * option on that side is reported as incompatible.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions
{
	public class ActionSurchargeCaquotPhasage : ActionDesactivableCombinable, IActionSurcharge
	{
		/// <summary>
		/// Also used when loading from a data line, so that path always resets the side to Gauche
		/// and clears IsAutomaticallyGenerated.
		/// </summary>
		private void InitInfo()
		{
			TypeAction = EnumActions.SurchargeCaquotPhasage;
			CoteApplication = EnumCoteParoi.Gauche;
			IsAutomaticallyGenerated = false;
			InitDataMembers();
		}

		private void InitDataMembers()
		{
			NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "z", EnumDataType.DistanceCote);
			ValeurSurcharge = DataHelper.GetInitializedData(ValeurSurcharge, "q", EnumDataType.Pression, true);
		}

		public override void Transpose(double refValue)
		{
			NiveauApplication.Transpose(refValue);
		}

		public void InitValues()
		{
			Data niveauSusSol = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase, true, true, false, 0);
			if (!DataHelper.IsNullOrVoid(niveauSusSol))
			{
				NiveauApplication.CopyFrom(niveauSusSol);
			}
		}

		public Data NiveauApplication { get; set; }

		public Data ValeurSurcharge { get; set; }

		public EnumNatureChargePermanenteVariable NatureSurchargePermanenteVariable { get; set; }

		public bool IsAutomaticallyGenerated { get; set; }

		public ActionSurchargeCaquotPhasage()
		{
		}

		public ActionSurchargeCaquotPhasage(Phase parentPhase)
		{
			InitInfo();
			ParentPhase = parentPhase;
			TypeActivation = EnumActiverDesactiver.Activer;
			NatureSurchargePermanenteVariable = EnumNatureChargePermanenteVariable.Permanente;
			InitValues();
		}

		public virtual bool CheckInitial()
		{
			bool result = true;
			// Outside the initial phase the check always passes. In it, exactly one other action
			// of this type must exist with equal q, z and nature on the opposite side. A lone
			// action gives a count of 0, returns false and triggers DeuxCotePhaseInitiale.
			if (ParentPhase.IndexInOrderedPhaseList == 0)
			{
				result = false;
				List<KReaAction> allActionsOfTypeAtPhase = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.SurchargeCaquotPhasage, ParentPhase.ParentPhasage.InitialPhase, true);
				// Removes this action so it is not compared with itself.
				allActionsOfTypeAtPhase.Remove(this);
				if (allActionsOfTypeAtPhase.Count > 0 && allActionsOfTypeAtPhase.Count == 1)
				{
					ActionSurchargeCaquotPhasage actionSurchargeCaquotPhasage = (ActionSurchargeCaquotPhasage)allActionsOfTypeAtPhase[0];
					// q and z are compared with exact double equality.
					result = actionSurchargeCaquotPhasage.ValeurSurcharge.Value == ValeurSurcharge.Value && actionSurchargeCaquotPhasage.NiveauApplication.Value == NiveauApplication.Value && actionSurchargeCaquotPhasage.NatureSurchargePermanenteVariable == NatureSurchargePermanenteVariable && actionSurchargeCaquotPhasage.CoteApplication != CoteApplication;
				}
			}
			return result;
		}

		public override bool CheckIntegrity()
		{
			base.CheckIntegrity();
			InitDataMembers();
			ErrorMessages.Clear();
			if (!CheckInitial())
			{
				AddError(null, "SurchargeCaquotPanel.DeuxCotePhaseInitiale");
			}
			if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
			{
				if (TypeActivation == EnumActiverDesactiver.Activer)
				{
					if (NiveauApplication == null)
					{
						NiveauApplication = new Data("z", EnumDataType.DistanceCote);
					}
					Data data = DataHelper.CheckDataFormat(NiveauApplication, ErrorMessages);
					if (!DataHelper.IsNullOrVoid(data))
					{
						NiveauApplication.CopyFrom(data);
						// Applies only under AMRetain to an automatically generated action that is
						// not first in its phase and directly follows an ExcavationEau or
						// Remblaiement action.
						if (IsAutomaticallyGenerated && Configuration.ProgramName == Configuration.EnumProgram.AMRetain && ParentPhase.Actions.IndexOf(this) > 0 && (ParentPhase.Actions[ParentPhase.Actions.IndexOf(this) - 1].TypeAction == EnumActions.ExcavationEau || ParentPhase.Actions[ParentPhase.Actions.IndexOf(this) - 1].TypeAction == EnumActions.Remblaiement))
						{
							CoteApplication = ParentPhase.Actions[ParentPhase.Actions.IndexOf(this) - 1].CoteApplication;
							// The last action of this type on that side, excluding this one,
							// supplies q; if there is none, q is left unchanged.
							KReaAction derniereAction = ActionHelper.GetDerniereAction(EnumActions.SurchargeCaquotPhasage, CoteApplication, ParentPhase, this);
							if (derniereAction != null)
							{
								ValeurSurcharge.CopyFrom(((ActionSurchargeCaquotPhasage)derniereAction).ValeurSurcharge);
							}
						}
						Data niveauSusSol = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase, true, true, true, 0);
						if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain)
						{
							// Under AMRetain, z is overwritten with the ground level, but the
							// range checks below still test data, the value as it was formatted
							// before the overwrite.
							NiveauApplication.CopyFrom(niveauSusSol);
						}
						Data niveauPiedEcrInit = ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial();
						if (!SoilHelper.Point1EstAuDessusDePoint2(data, niveauPiedEcrInit, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
						{
							AddError(NiveauApplication, "SurchargeBoussinesqPanel.ZInfCotePiedEcran");
						}
						// z must not lie above the ground level on the application side.
						if (SoilHelper.Point1EstAuDessusDePoint2(data, niveauSusSol, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
						{
							AddError(NiveauApplication, "SurchargeBoussinesqPanel.ZSupCoucheSol");
						}
					}
				}
				else if (ActionCible != null)
				{
					if (NiveauApplication == null)
					{
						NiveauApplication = new Data("z", EnumDataType.DistanceCote);
					}
					// In Modifier, z and the side come from the target; the cast throws
					// InvalidCastException if the target is of another type.
					NiveauApplication.CopyFrom(((ActionSurchargeCaquotPhasage)ActionCible).NiveauApplication);
					CoteApplication = ((ActionSurchargeCaquotPhasage)ActionCible).CoteApplication;
				}
				Data data2 = DataHelper.CheckDataFormat(ValeurSurcharge, ErrorMessages);
				if (!DataHelper.IsNullOrVoid(data2))
				{
					ValeurSurcharge.CopyFrom(data2);
				}
				if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain)
				{
					// Under AMRetain, the surcharge is rejected when the latest slope/berm option
					// on its side is active.
					OptionTalusRisberme derniereOptionTalusRisberme = ActionHelper.GetDerniereOptionTalusRisberme(ParentPhase, CoteApplication);
					if (derniereOptionTalusRisberme != null && derniereOptionTalusRisberme.IsActif)
					{
						AddError(ValeurSurcharge, "SurchargeCaquotPanel.NonCompatibleAvecTalusRisberme");
					}
				}
				// The combination check runs only for Activer actions after the initial phase.
				if (ParentPhase.IndexInOrderedPhaseList > 0 && TypeActivation == EnumActiverDesactiver.Activer && !Combinaison.CheckCombinableFieldsIntegrity(this, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject))
				{
					AddError(null, "CommonErrors.AucuneSelection");
				}
			}
			if (TypeActivation != EnumActiverDesactiver.Activer)
			{
				// Same rule as for the activation target: a target that is not active at this
				// phase is dropped, and a null target is reported as an error.
				List<KReaAction> actionsActivesAtPhase = ActionHelper.GetActionsActivesAtPhase(TypeAction, ParentPhase, phaseIncluse: true, this);
				if (ActionCible != null && !SearchActionInListDesactivableByGuid(actionsActivesAtPhase, ActionCible.Identifiant))
				{
					ActionCible = null;
				}
				if (ActionCible == null)
				{
					AddError(null, "ButonPanel.AucuneSelection");
				}
			}
			return !HasError;
		}

		public override List<string> GetStringToPrint(bool forElu)
		{
			List<string> list = new List<string>();
			switch (TypeActivation)
			{
			case EnumActiverDesactiver.Activer:
				// The Activer header has no action number. The Desactiver and Modifier lines need
				// a non-null ActionCible.
				list.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{CoteApplication}", LocalizedGroup.Controls]}");
				list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauApplication", LocalizedGroup.Controls]} {NiveauApplication.DisplayUnitAndValue}");
				list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurSurcharge", LocalizedGroup.Controls]} {ValeurSurcharge.DisplayUnitAndValue}");
				if (forElu)
				{
					list.Add($"\t{Project.Localizer["KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls]} {NatureSurchargePermanenteVariable.LocalizedString()}");
				}
				break;
			case EnumActiverDesactiver.Desactiver:
				list.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{EnumActiverDesactiver.Desactiver}", LocalizedGroup.Controls]} n°{ActionCible.NumeroAction}");
				break;
			case EnumActiverDesactiver.Modifier:
				list.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{CoteApplication}", LocalizedGroup.Controls]} n°{ActionCible.NumeroAction}");
				list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurSurcharge", LocalizedGroup.Controls]} {ValeurSurcharge.DisplayUnitAndValue}");
				break;
			}
			return list;
		}

		public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
		{
			InitInfo();
			// Only q is read, from index 1; z keeps its previous value or none, and the side is
			// reset to Gauche by InitInfo.
			ValeurSurcharge.Value = oLine.ParametreValueConverted(1, EnumDataType.Pression);
		}

		public override string GetLocalizedActionName()
		{
			return TypeAction.LocalizedString();
		}
	}
}
