/*
 * Models a Boussinesq surcharge on the wall for one phase: a load q of width L, at level z and
 * distance x from the screen, with a correction parameter αe. The phase constructor sets the
 * activation defaults, creates the Data members and takes z from the ground level on the
 * application side. CheckIntegrity re-creates missing members, then validates and normalises each
 * value. For Modifier and Desactiver it also checks that the target action is still active. Values
 * can also come from a text data line, and GetStringToPrint builds a localized summary whose
 * content depends on the activation type.
 */
using System;
using System.Collections.Generic;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions
{
	public class ActionSurchargeBoussinesq : ActionDesactivableCombinable, IActionSurcharge
	{
		/// <summary>
		/// Copied from the target action when this action modifies an existing one.
		/// </summary>
		public enum EnumNatureBoussinesq
		{
			Elastic,
			Elastoplastic
		}

		public Data NiveauApplication { get; set; }

		public Data DistanceEcran { get; set; }

		public Data LargeurApplication { get; set; }

		public Data ValeurSurcharge { get; set; }

		public Data ParametreCorrecteur { get; set; }

		public EnumNatureChargePermanenteVariable NatureSurcharge { get; set; }

		public EnumNatureBoussinesq NatureBoussinesq { get; set; }

		public ActionSurchargeBoussinesq()
		{
		}

		public ActionSurchargeBoussinesq(Phase parentPhase)
		{
			ParentPhase = parentPhase;
			TypeAction = EnumActions.SurchargeBoussinesq;
			TypeActivation = EnumActiverDesactiver.Activer;
			CoteApplication = EnumCoteParoi.Gauche;
			NatureSurcharge = EnumNatureChargePermanenteVariable.Permanente;
			// InitDataMembers must run before InitValues, which calls CopyFrom on
			// NiveauApplication, and CoteApplication must already be set because InitValues uses
			// it to choose the side.
			InitDataMembers();
			InitValues();
		}

		/// <summary>
		/// Called from the constructor and again at the start of CheckIntegrity, so members left
		/// null, for example after the parameterless constructor, get a Data with the given symbol
		/// and unit type.
		/// </summary>
		private void InitDataMembers()
		{
			NiveauApplication = DataHelper.GetInitializedData(NiveauApplication, "z", EnumDataType.DistanceCote);
			DistanceEcran = DataHelper.GetInitializedData(DistanceEcran, "x", EnumDataType.DistanceCote);
			LargeurApplication = DataHelper.GetInitializedData(LargeurApplication, "L", EnumDataType.DistanceCote);
			ValeurSurcharge = DataHelper.GetInitializedData(ValeurSurcharge, "q", EnumDataType.Pression, true);
			ParametreCorrecteur = DataHelper.GetInitializedData(ParametreCorrecteur, "αe", EnumDataType.SansUnite);
		}

		/// <summary>
		/// Only the level z is transposed; x, L, q and αe are left as they are.
		/// </summary>
		public override void Transpose(double refValue)
		{
			NiveauApplication.Transpose(refValue);
		}

		public void InitValues()
		{
			// If the ground level on the application side is null or void, z keeps its current
			// value. This query differs from the upper-bound check in CheckIntegrity only by its
			// fifth argument, which is false here.
			Data niveauSusSol = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase, true, true, false, 0);
			if (!DataHelper.IsNullOrVoid(niveauSusSol))
			{
				NiveauApplication.CopyFrom(niveauSusSol);
			}
		}

		public override bool CheckIntegrity()
		{
			// ErrorMessages is cleared after the base check and the member re-initialisation, so
			// the result depends only on the checks below.
			base.CheckIntegrity();
			InitDataMembers();
			ErrorMessages.Clear();
			if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
			{
				Data niveauPiedEcrInit = ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial();
				if (TypeActivation == EnumActiverDesactiver.Activer)
				{
					// CheckDataFormat returns the validated value and appends any format error to
					// ErrorMessages; if the result is null or void, the level range checks are
					// skipped.
					Data data = DataHelper.CheckDataFormat(NiveauApplication, ErrorMessages);
					if (!DataHelper.IsNullOrVoid(data))
					{
						NiveauApplication.CopyFrom(data);
						// z must lie above the initial foot of the screen. The comparison follows
						// the project's convention of elevations or depths.
						if (!SoilHelper.Point1EstAuDessusDePoint2(data, niveauPiedEcrInit, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
						{
							AddError(NiveauApplication, "SurchargeBoussinesqPanel.ZInfCotePiedEcran");
						}
						if (TypeAction == EnumActions.SurchargeBoussinesq)
						{
							// z must also not lie above the ground level on the application side,
							// so the load stays between the screen foot and the ground surface.
							Data niveauSusSol = ParentPhase.ParentPhasage.ParentDonneesProjet.GetNiveauSolToit(CoteApplication, ParentPhase, true, true, true, 0);
							if (SoilHelper.Point1EstAuDessusDePoint2(data, niveauSusSol, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
							{
								AddError(NiveauApplication, "SurchargeBoussinesqPanel.ZSupCoucheSol");
							}
						}
					}
					if (TypeAction == EnumActions.SurchargeBoussinesq)
					{
						Data data2 = DataHelper.CheckDataFormat(DistanceEcran, ErrorMessages);
						Data data3 = DataHelper.CheckDataFormat(LargeurApplication, ErrorMessages);
						if (!DataHelper.IsNullOrVoid(data2))
						{
							DistanceEcran.CopyFrom(data2);
							// x and L must be strictly positive; for example, x = 0 adds the
							// XInfZero error.
							if (data2.Value <= 0.0)
							{
								AddError(DistanceEcran, "SurchargeBoussinesqPanel.XInfZero");
							}
						}
						if (!DataHelper.IsNullOrVoid(data3))
						{
							LargeurApplication.CopyFrom(data3);
							if (data3.Value <= 0.0)
							{
								AddError(LargeurApplication, "SurchargeBoussinesqPanel.LInfZero");
							}
						}
					}
					// The combination family check runs only for phases after the initial one
					// (index > 0).
					if (ParentPhase.IndexInOrderedPhaseList > 0 && !Combinaison.CheckCombinableFieldsIntegrity(this, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject))
					{
						AddError(null, "CommonErrors.AucuneSelectionFamille");
					}
					if (ParametreCorrecteur == null)
					{
						ParametreCorrecteur = new Data("αe", EnumDataType.SansUnite);
					}
					// In the initial phase, αe is forced to 1.0 before its format check, which
					// overrides any value the user entered.
					if (ParentPhase.IndexInOrderedPhaseList == 0)
					{
						ParametreCorrecteur.Value = 1.0;
					}
					Data data4 = DataHelper.CheckDataFormat(ParametreCorrecteur, ErrorMessages);
					if (!DataHelper.IsNullOrVoid(data4))
					{
						ParametreCorrecteur.CopyFrom(data4);
					}
				}
				else if (ActionCible != null)
				{
					// In Modifier, αe, x, L, z, the side and the nature are copied from the
					// target, so only q is taken from this action. The casts throw
					// InvalidCastException if the target is not an ActionSurchargeBoussinesq.
					ParametreCorrecteur.CopyFrom(((ActionSurchargeBoussinesq)ActionCible).ParametreCorrecteur);
					DistanceEcran.CopyFrom(((ActionSurchargeBoussinesq)ActionCible).DistanceEcran);
					LargeurApplication.CopyFrom(((ActionSurchargeBoussinesq)ActionCible).LargeurApplication);
					NiveauApplication.CopyFrom(((ActionSurchargeBoussinesq)ActionCible).NiveauApplication);
					CoteApplication = ((ActionSurchargeBoussinesq)ActionCible).CoteApplication;
					NatureBoussinesq = ((ActionSurchargeBoussinesq)ActionCible).NatureBoussinesq;
				}
				// q is format-checked for both Activer and Modifier, but unlike x and L it has no
				// sign check.
				Data data5 = DataHelper.CheckDataFormat(ValeurSurcharge, ErrorMessages);
				if (!DataHelper.IsNullOrVoid(data5))
				{
					ValeurSurcharge.CopyFrom(data5);
				}
			}
			if (TypeActivation != EnumActiverDesactiver.Activer)
			{
				// The target must be among the actions of this type that are active at this phase
				// (phase included, this action excluded); otherwise it is dropped and the
				// missing-selection error is added.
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
				// Activer prints every value, and the nature only when forElu is true. The
				// Desactiver and Modifier branches read ActionCible.NumeroAction, so they need a
				// non-null target.
				list.Add($"{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}", LocalizedGroup.Controls]} {Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.{CoteApplication}", LocalizedGroup.Controls]} n°{NumeroAction}");
				list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauApplication", LocalizedGroup.Controls]} {NiveauApplication.DisplayUnitAndValue}");
				list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.DistanceEcran", LocalizedGroup.Controls]} {DistanceEcran.DisplayUnitAndValue}");
				list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.LargeurApplication", LocalizedGroup.Controls]} {LargeurApplication.DisplayUnitAndValue}");
				list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ValeurSurcharge", LocalizedGroup.Controls]} {ValeurSurcharge.DisplayUnitAndValue}");
				list.Add($"\t{Project.Localizer[$"KreaPrintSynthPhas.{GetType().Name}.ParametreCorrecteur", LocalizedGroup.Controls]} {ParametreCorrecteur.DisplayUnitAndValue}");
				if (forElu)
				{
					list.Add($"\t{Project.Localizer["KreaPrintSynthPhas.Action.Nature", LocalizedGroup.Controls]} {NatureSurcharge.LocalizedString()}");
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
			// Parameters are read relative to indexBase. An optional "SUPERPOSER" token at index 2
			// shifts every following field by one.
			int indexBase = 2;
			if (oLine.Parametres(indexBase) == "SUPERPOSER")
			{
				indexBase++;
			}
			// Layout relative to indexBase: q at +0, x at +1, L at +2, z at +3 and the nature flag
			// at +5; +4 is not read. Without SUPERPOSER, q is at 2 and z at 5. αe and
			// NatureBoussinesq are not read from the line, and the Data members must already
			// exist.
			NiveauApplication.Value = oLine.ParametreValueConverted(indexBase + 3, EnumDataType.DistanceCote);
			DistanceEcran.Value = oLine.ParametreValueConverted(indexBase + 1, EnumDataType.DistanceCote);
			// The sign of x encodes the side. For example, -3.5 gives Gauche with x = 3.5, while 0
			// or any positive value gives Droite.
			if (DistanceEcran.Value < 0.0)
			{
				CoteApplication = EnumCoteParoi.Gauche;
				DistanceEcran.Value = 0.0 - DistanceEcran.Value;
			}
			else
			{
				CoteApplication = EnumCoteParoi.Droite;
			}
			LargeurApplication.Value = oLine.ParametreValueConverted(indexBase + 2, EnumDataType.DistanceCote);
			ValeurSurcharge.Value = oLine.ParametreValueConverted(indexBase, EnumDataType.Pression);
			// A zero flag at indexBase + 5 means permanent and any other integer means variable.
			// Convert.ToInt32 throws if the field is not numeric.
			if (Convert.ToInt32(oLine.Parametres(indexBase + 5)) == 0)
			{
				NatureSurcharge = EnumNatureChargePermanenteVariable.Permanente;
			}
			else
			{
				NatureSurcharge = EnumNatureChargePermanenteVariable.Variable;
			}
		}

		public override string GetLocalizedActionName()
		{
			return TypeAction.LocalizedString();
		}
	}
}
