/*
 * Models a 3D lierne that a phase activates, modifies or deactivates, holding its level and beam
 * properties. CheckIntegrity first sets up every ConvertibleData member. On activation it checks
 * each format, keeps the level only between the head elevation and the wall bottom, and, without
 * advanced parameters, derives torsion and horizontal inertia from vertical inertia and resets
 * Poisson's coefficient. On modification it takes the geometry and section properties from
 * ActionOriginelle and accepts only a new modulus, weight or temperature. Any state other than
 * activation must target a lierne still active at the phase. GetStringToPrint prints the same
 * fields for each state.
 */
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
	/// <summary>
	/// Activation, modification and deactivation states come from ActionDesactivable; this class
	/// adds the lierne data and its checks.
	/// </summary>
	public class ActionLierne3D : ActionDesactivable, IDrawableLierne
	{
		/// <summary>
		/// Cote de la tête de la lierne
		/// </summary>
		public ConvertibleData.Data NiveauApplication { get; set; }
		/// <summary>
		/// Variation de température dans la lierne (si effet thermique activé en propriété du projet)
		/// </summary>
		public ConvertibleData.Data Temperature { get; set; }
		/// <summary>
		/// Module de Young E de la lierne
		/// </summary>
		public ConvertibleData.Data ModuleYoung { get; set; }
		/// <summary>
		/// Rigidite cylindrique de la lierne
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ConvertibleData.Data RigiditeCylindrique { get { return ModuleYoung; } }
		/// <summary>
		/// Coefficient de Poisson nu (ν) de la lierne
		/// </summary>
		public ConvertibleData.Data CoefficientPoisson { get; set; }
		/// <summary>
		/// Coefficient de dilatation thermique linéique alpha (α) de la lierne
		/// </summary>
		public ConvertibleData.Data CoefficientDilatationThermiqueLineique { get; set; }
		/// <summary>
		/// Section de la lierne
		/// </summary>
		public ConvertibleData.Data Section { get; set; }
		/// <summary>
		/// Inertie en torsion (J) de la lierne
		/// </summary>
		public ConvertibleData.Data InertieTorsion { get; set; }
		/// <summary>
		/// Inertie en flexion à l'horizontale (Iy) de la lierne
		/// </summary>
		public ConvertibleData.Data InertieFlexionHorizontale { get; set; }
		/// <summary>
		/// Inertie en flexion à la verticale (Iz) de la lierne
		/// </summary>
		public ConvertibleData.Data InertieFlexionVerticale { get; set; }
		/// <summary>
		/// Poids linéique (w) de la lierne
		/// </summary>
		public ConvertibleData.Data PoidsLineique { get; set; }
		/// <summary>
		/// Propriétés récupérées de la liste des liernes
		/// </summary>
		public BeamData SelectedLierneData { get; set; }
		/// <summary>
		/// Booléen correspondant à true si l'on utilise les paramètres avancés, false dans le cas contraire
		/// </summary>
		public bool ParametresAvances { get; set; }

		/// <summary>
		/// Valeur du coefficient de Poisson par défault
		/// </summary>
		private const double DefaultCoefficientPoissonValue = 0.2;

		#region Constructeur

		/// <summary>
		/// Sets none of the action's own fields; the data members are created at the first
		/// CheckIntegrity call.
		/// </summary>
		public ActionLierne3D() : base() { }

		public ActionLierne3D(Phase parentPhase)
		{
			this.ParentPhase = parentPhase;
			InitInfos();
			// Runs after InitInfos, so the excavation side of the phase replaces the Droite
			// default set there.
			this.CoteApplication = parentPhase.GetCoteFouille();
		}

		#endregion

		#region Implémentation de KReaAction

		public override bool CheckIntegrity()
		{
			// Recreates any data member that is not yet set, which covers instances built with the
			// parameterless constructor.
			InitDataMembers();

			this.ErrorMessages.Clear();
			if (TypeActivation == EnumActiverDesactiver.Activer || TypeActivation == EnumActiverDesactiver.Modifier)
			{
				if (TypeActivation == EnumActiverDesactiver.Activer)
				{
					// All ten values are checked up front, so every format error is reported even
					// for fields that are ignored afterwards, such as J and Iy without advanced
					// parameters.
					var niveauApplication = (ConvertibleData.DataHelper.CheckDataFormat(this.NiveauApplication, ErrorMessages));
					var temperature = (ConvertibleData.DataHelper.CheckDataFormat(this.Temperature, ErrorMessages));
					var moduleYoung = (ConvertibleData.DataHelper.CheckDataFormat(this.ModuleYoung, ErrorMessages));
					var coefficientPoisson = (ConvertibleData.DataHelper.CheckDataFormat(this.CoefficientPoisson, ErrorMessages));
					var section = (ConvertibleData.DataHelper.CheckDataFormat(this.Section, ErrorMessages));
					var inertieTorsion = (ConvertibleData.DataHelper.CheckDataFormat(this.InertieTorsion, ErrorMessages));
					var inertieFlexionHorizontale = (ConvertibleData.DataHelper.CheckDataFormat(this.InertieFlexionHorizontale, ErrorMessages));
					var inertieFlexionVerticale = (ConvertibleData.DataHelper.CheckDataFormat(this.InertieFlexionVerticale, ErrorMessages));
					var coefficientDilatationThermalLineaire = (ConvertibleData.DataHelper.CheckDataFormat(this.CoefficientDilatationThermiqueLineique, ErrorMessages));
					var poidsLineique = (ConvertibleData.DataHelper.CheckDataFormat(this.PoidsLineique, ErrorMessages));

					if (!ConvertibleData.DataHelper.IsNullOrVoid(niveauApplication))
					{
						// The head elevation comes from the project's 3D structure and is the
						// upper bound for the level.
						ConvertibleData.Data headProfil = this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.CoteTete;
						if (!ConvertibleData.DataHelper.IsNullOrVoid(headProfil))
						{
							// The comparison uses the project's choice of elevations or depths, so
							// "below" follows that convention; a level above the head is rejected.
							if (!KReaBusinessLibraryV6.Helpers.SoilHelper.Point1EstEnDessousOuMemeNiveauQuePoint2(niveauApplication, headProfil, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
							{
								AddError(this.NiveauApplication, "LiernePanel.ZaHorsEcran");
							}
							else
							{
								// A missing wall bottom at this phase also rejects the level; a
								// level exactly at the bottom passes because only a point strictly
								// below it fails.
								ConvertibleData.Data wallBottom = ProjectHelper.GetWallBottomAtPhase(this.ParentPhase);
								if (ConvertibleData.DataHelper.IsNullOrVoid(wallBottom) || KReaBusinessLibraryV6.Helpers.SoilHelper.Point1EstEnDessousDePoint2(niveauApplication, wallBottom, this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
								{
									AddError(this.NiveauApplication, "LiernePanel.ZaHorsEcran");
								}
								else
								{
									// The level is stored only after it passes both bounds, so a
									// rejected entry keeps the previous value.
									this.NiveauApplication.CopyFrom(niveauApplication);
								}
							}
						}
						else
						{
							// Without a head elevation the level cannot be placed, so this error
							// replaces the range check.
							AddError(this.NiveauApplication, "ExcavationEauPanel.AucunSolDefini");
						}
					}

					if (!ConvertibleData.DataHelper.IsNullOrVoid(inertieFlexionVerticale))
					{
						this.InertieFlexionVerticale.CopyFrom(inertieFlexionVerticale);
					}

					// In advanced mode J, Iy and Poisson's coefficient come from the user, each
					// copied only when its value is present.
					if (this.ParametresAvances)
					{
						if (!ConvertibleData.DataHelper.IsNullOrVoid(inertieTorsion))
						{
							this.InertieTorsion.CopyFrom(inertieTorsion);
						}
						if (!ConvertibleData.DataHelper.IsNullOrVoid(inertieFlexionHorizontale))
						{
							this.InertieFlexionHorizontale.CopyFrom(inertieFlexionHorizontale);
						}
						if (!ConvertibleData.DataHelper.IsNullOrVoid(coefficientPoisson))
						{
							this.CoefficientPoisson.CopyFrom(coefficientPoisson);
						}
					}
					else
					{
						// Simple mode copies vertical inertia to both other inertias: Iz = 500
						// gives J = 500 and Iy = 500.
						if (!ConvertibleData.DataHelper.IsNullOrVoid(inertieFlexionVerticale))
						{ 
							this.InertieTorsion.Value = inertieFlexionVerticale.Value;
							this.InertieFlexionHorizontale.Value = inertieFlexionVerticale.Value;
						}

						// Simple mode always resets Poisson's coefficient to the 0.2 default,
						// whatever was entered.
						this.CoefficientPoisson.Value = DefaultCoefficientPoissonValue;
					}

					if (!ConvertibleData.DataHelper.IsNullOrVoid(moduleYoung))
					{
						this.ModuleYoung.CopyFrom(moduleYoung);
					}
					if (!ConvertibleData.DataHelper.IsNullOrVoid(section))
					{
						this.Section.CopyFrom(section);
					}
					if (!ConvertibleData.DataHelper.IsNullOrVoid(temperature))
					{
						this.Temperature.CopyFrom(temperature);
					}
					if (!ConvertibleData.DataHelper.IsNullOrVoid(coefficientDilatationThermalLineaire))
					{
						this.CoefficientDilatationThermiqueLineique.CopyFrom(coefficientDilatationThermalLineaire);
					}
					if (!ConvertibleData.DataHelper.IsNullOrVoid(poidsLineique))
					{
						this.PoidsLineique.CopyFrom(poidsLineique);
					}
				}
				else
				{
					// A modification checks only the three values it may change.
					var temperature = (ConvertibleData.DataHelper.CheckDataFormat(this.Temperature, ErrorMessages));
					var moduleYoung = (ConvertibleData.DataHelper.CheckDataFormat(this.ModuleYoung, ErrorMessages));
					var poidsLineique = (ConvertibleData.DataHelper.CheckDataFormat(this.PoidsLineique, ErrorMessages));

					// Nothing is copied unless both the target and the original action are set; a
					// missing target is reported further down.
					if (this.ActionCible != null && this.ActionOriginelle != null)
					{
						var action = this.ActionOriginelle;

						// ActionOriginelle must be an ActionLierne3D or this cast throws.
						ActionLierne3D originalAction = (ActionLierne3D)action;
						this.NiveauApplication.CopyFrom(((ActionLierne3D)action).NiveauApplication);
						// Level, side, section and inertias are taken from the original action, so
						// a modification cannot move or reshape the lierne.
						this.CoteApplication = action.CoteApplication;

						this.CoefficientPoisson.CopyFrom(originalAction.CoefficientPoisson);
						this.Section.CopyFrom(originalAction.Section);
						this.InertieTorsion.CopyFrom(originalAction.InertieTorsion);
						this.InertieFlexionHorizontale.CopyFrom(originalAction.InertieFlexionHorizontale);
						this.InertieFlexionVerticale.CopyFrom(originalAction.InertieFlexionVerticale);

						// A blank modulus keeps the original one: an empty E with an original E of
						// 210 leaves 210, while a new E replaces it.
						if (ConvertibleData.DataHelper.IsNullOrVoid(moduleYoung))
						{
							this.ModuleYoung.CopyFrom(originalAction.ModuleYoung);
						}
						else
						{
							this.ModuleYoung.CopyFrom(moduleYoung);
						}

						if (ConvertibleData.DataHelper.IsNullOrVoid(temperature))
						{
							this.Temperature.CopyFrom(originalAction.Temperature);
						}
						else
						{
							this.Temperature.CopyFrom(temperature);
						}

						if (ConvertibleData.DataHelper.IsNullOrVoid(poidsLineique))
						{
							this.PoidsLineique.CopyFrom(originalAction.PoidsLineique);
						}
						else
						{
							this.PoidsLineique.CopyFrom(poidsLineique);
						}
					}
				}
			}
			// Deactivation and modification both need a target lierne.
			if (TypeActivation != EnumActiverDesactiver.Activer)
			{
				List<KReaAction> liernes = ActionHelper.GetActionsActivesAtPhase(EnumActions.Lierne3D, ParentPhase, true, this).OfType<KReaAction>().ToList();
				// A target that is no longer among the active liernes of the phase, found by its
				// identifier, is dropped so the error below is raised.
				if (this.ActionCible != null && !KReaAction.SearchActionInListDesactivableByGuid(liernes, this.ActionCible.Identifiant))
				{
					ActionCible = null;
				}
				if (this.ActionCible == null)
				{
					AddError(null, "LiernePanel3D.AucuneSelection");
				}
			}

			// Runs for every state, after the checks; when the project is missing or thermal
			// effects are not on for a 3D screen project, the entered temperature and expansion
			// coefficient are replaced by fixed values.
			if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D != true ||
				Project.ActiveProject?.ProjectOptions?.TypeProjet != DonneesInitiales.EnumTypeProjet.Ecran3D)
			{
				this.Temperature.Value = 20;

				this.CoefficientDilatationThermiqueLineique.Value = 0.00001;
			}

			return !HasError;
		}

		public override List<string> GetStringToPrint(bool forElu)
		{
			// Each label falls back to its symbol (za, E, ν, ...) when the localizer returns null
			// for the key.
			var localizer = Project.Localizer;
			List<string> listeAssociee = new List<string>();

			switch (TypeActivation)
			{
				case EnumActiverDesactiver.Activer:
					// The header adds the localized side to the action number.
					listeAssociee.Add(string.Format("{0} {1} n°{2}", localizer[$"KreaPrintSynthPhas.{GetType().Name}.Activer", LocalizedGroup.Controls], localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}", LocalizedGroup.Controls], NumeroAction));
					listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.NiveauApplication", LocalizedGroup.Controls] ?? "za") + " = " + NiveauApplication.DisplayValueAndUnit);
					listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.ModuleYoung", LocalizedGroup.Controls] ?? "E") + " = " + ModuleYoung.DisplayValueAndUnit);
					// Poisson's coefficient, J and Iy appear only in advanced mode; Iz is always
					// printed because simple mode derives the other two from it.
					if (this.ParametresAvances)
					{
						listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.CoefficientPoisson", LocalizedGroup.Controls] ?? "ν") + " = " + CoefficientPoisson.DisplayValueAndUnit);
					}
					listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Section", LocalizedGroup.Controls] ?? "S") + " = " + Section.DisplayValueAndUnit);
					if (this.ParametresAvances)
					{
						listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.InertieTorsion", LocalizedGroup.Controls] ?? "J") + " = " + InertieTorsion.DisplayValueAndUnit);
						listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.InertieFlexionHorizontale", LocalizedGroup.Controls] ?? "Iy") + " = " + InertieFlexionHorizontale.DisplayValueAndUnit);
					}
					listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.InertieFlexionVerticale", LocalizedGroup.Controls] ?? "Iz") + " = " + InertieFlexionVerticale.DisplayValueAndUnit);
					listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.PoidsLineique", LocalizedGroup.Controls] ?? "w") + " = " + PoidsLineique.DisplayValueAndUnit);
					// Temperature and expansion coefficient are printed under the same two
					// conditions that decide, in CheckIntegrity, whether they keep the entered
					// values.
					if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true &&
						Project.ActiveProject?.ProjectOptions?.TypeProjet == DonneesInitiales.EnumTypeProjet.Ecran3D)
					{
						listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Temperature", LocalizedGroup.Controls] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
						listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.CoefficientDilatationThermiqueLineique", LocalizedGroup.Controls] ?? "α") + " = " + CoefficientDilatationThermiqueLineique.DisplayValueAndUnit);
					}
					break;
				case EnumActiverDesactiver.Desactiver:
					// A deactivation prints only its header with this action's own number.
					listeAssociee.Add(string.Format("{0} n°{1}", localizer[$"KreaPrintSynthPhas.{GetType().Name}.Desactiver", LocalizedGroup.Controls], NumeroAction));
					break;
				case EnumActiverDesactiver.Modifier:
					// A modification prints only the fields it may change: E, w and, with thermal
					// effects, T.
					listeAssociee.Add(string.Format("{0} {1} n°{2}", localizer[$"KreaPrintSynthPhas.{GetType().Name}.Modifier", LocalizedGroup.Controls], localizer[$"KreaPrintSynthPhas.Action.{CoteApplication}", LocalizedGroup.Controls], NumeroAction));
					listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.ModuleYoung", LocalizedGroup.Controls] ?? "E") + " = " + ModuleYoung.DisplayValueAndUnit);
					listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.PoidsLineique", LocalizedGroup.Controls] ?? "w") + " = " + PoidsLineique.DisplayValueAndUnit);
					if (Project.ActiveProject?.ProjectOptions?.UseThermalEffects3D == true &&
						Project.ActiveProject?.ProjectOptions?.TypeProjet == DonneesInitiales.EnumTypeProjet.Ecran3D)
					{
						listeAssociee.Add("\t" + (localizer[$"KreaPrintSynthPhas.{GetType().Name}.Temperature", LocalizedGroup.Controls] ?? "T") + " = " + Temperature.DisplayValueAndUnit);
					}
					break;
			}

			return listeAssociee;
		}

		#endregion

		#region Various

		/// <summary>
		/// Méthode initialisant les informations liées aux mots clés de l'action
		/// </summary>
		private void InitInfos()
		{
			//Ajout du type d'action
			this.TypeAction = EnumActions.Lierne3D;
			//Ajout de l'état  par défaut
			this.TypeActivation = EnumActiverDesactiver.Activer;
			// Default side, which the phase constructor then replaces with the excavation side.
			this.CoteApplication = EnumCoteParoi.Droite;

			InitDataMembers();
		}

		/// <summary>
		/// Called from InitInfos and at the start of CheckIntegrity, so it must keep working when
		/// the members already exist.
		/// </summary>
		private void InitDataMembers()
		{
			//Niveau d'application
			this.NiveauApplication = ConvertibleData.DataHelper.GetInitializedData(this.NiveauApplication, "za", ConvertibleData.EnumDataType.DistanceCote);
			//Module d'Young (E)
			this.ModuleYoung = ConvertibleData.DataHelper.GetInitializedData(this.ModuleYoung, "E", ConvertibleData.EnumDataType.Rigidite);
			//Coefficient de poisson (ν)
			this.CoefficientPoisson = ConvertibleData.DataHelper.GetInitializedData(this.CoefficientPoisson, "ν", ConvertibleData.EnumDataType.SansUnite);
			// The default of 0.2 is set only when the coefficient is empty, so a stored value
			// survives this call.
			if (ConvertibleData.DataHelper.IsNullOrVoid(this.CoefficientPoisson))
			{
				this.CoefficientPoisson.Value = ActionLierne3D.DefaultCoefficientPoissonValue;
			}
			//Section (S)
			this.Section = ConvertibleData.DataHelper.GetInitializedData(this.Section, "S", ConvertibleData.EnumDataType.AireCentimetres);
			//Inertie en torsion (J)
			this.InertieTorsion = ConvertibleData.DataHelper.GetInitializedData(this.InertieTorsion, "J", ConvertibleData.EnumDataType.Inertie);
			//Inertie en flexion (I)
			this.InertieFlexionHorizontale = ConvertibleData.DataHelper.GetInitializedData(this.InertieFlexionHorizontale, "Iy", ConvertibleData.EnumDataType.Inertie);
			//Inertie en flexion (I)
			this.InertieFlexionVerticale = ConvertibleData.DataHelper.GetInitializedData(this.InertieFlexionVerticale, "Iz", ConvertibleData.EnumDataType.Inertie);
			//La température
			this.Temperature = ConvertibleData.DataHelper.GetInitializedData(this.Temperature, "T", ConvertibleData.EnumDataType.Temperature);
			//La dilatation thermique
			this.CoefficientDilatationThermiqueLineique = ConvertibleData.DataHelper.GetInitializedData(this.CoefficientDilatationThermiqueLineique, "α", ConvertibleData.EnumDataType.ParVariationTemperature);
			//Le poid linéique
			this.PoidsLineique = ConvertibleData.DataHelper.GetInitializedData(this.PoidsLineique, "w", ConvertibleData.EnumDataType.PoidsSurfacique);
		}

		/// <summary>
		/// Only the level is shifted by the reference value; the other properties do not depend on
		/// it.
		/// </summary>
		public override void Transpose(double refValue)
		{
			NiveauApplication.Transpose(refValue);
		}

		public override string GetLocalizedActionName()
		{
			return TypeAction.LocalizedString();
		}

		/// <summary>
		/// Les actions 3D ne sont pas créées depuis une ligne de données : rien à lire.
		/// </summary>
		public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
		{
		}

		#endregion
	}
}
