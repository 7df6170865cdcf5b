/*
 * Models a phase action that changes a retaining wall's geometry by raising its top (Rehausse),
 * deactivating a stretch of it (Desactivation) or extending its base downward (Approfondissement).
 * CheckIntegrity drives validation: it clears ErrorMessages, rebuilds the Data members, then runs
 * one private check per field. Each check passes its value through DataHelper.CheckDataFormat,
 * copies the result back, and records localized error keys. The new section's levels are compared
 * with the wall top and bottom at the parent phase, as given by ProjectHelper. GetStringToPrint
 * and InitFromDataLineDescriptor read the same members for printing and for Dat2 import.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using MessagePack;
namespace KReaBusinessLibraryV6.Actions
{
	/// <summary>
	/// Modification de la géométrie d'écran (rehausse, désactivation ou approfondissement).
	/// </summary>
	public class ActionRehausseEcran : KReaAction 
	{
		/// <summary>
		/// Type de modification de la géométrie de l'écran
		/// </summary>
		public EnumTypeModifGeometrieEcran TypeModif;
		
		/// <summary>
		/// Nouveau niveau z0
		/// </summary>
		public Data NouveauNiveauTeteEcran { get; set; }

		/// <summary>
		/// Rigidité de flexion calculée
		/// </summary>
		public Data ProduitInertieRehausse { get; set; }

		/// <summary>
		/// Rigidité cylindrique de la rehausse
		/// </summary>
		public Data RigiditeCylindriqueRehausse { get; set; }

		/// <summary>
		/// Gets the niveau tete section.
		/// </summary>
		/// <value>The niveau tete section.</value>
		public Data NiveauTeteSection { get; set; }

		/// <summary>
		/// Gets the niveau base section.
		/// </summary>
		/// <value>The niveau base section.</value>
		public Data NiveauBaseSection { get; set; }

		/// <summary>
		/// Le produit d'inertie en kNm2/ml.
		/// </summary>
		/// <value>The produit inertie section.</value>
		public Data ProduitInertieSection { get; set; }

		/// <summary>
		/// Poids propre de la surface frontale d'écran en kN/m2 
		/// </summary>
		/// <value>The poids propre.</value>
		public Data PoidsPropreSection { get; set; }

		/// <summary>
		/// Indique si l'écran a une forme cylindrique.
		/// </summary>
		/// <value><c>true</c> if enceinte cylindrique; otherwise, <c>false</c>.</value>
		[XmlIgnore]
		public bool EnceinteCylindrique => ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.EnceinteCylindrique;

		/// <summary>
		/// Rigidité cylindrique d'écran en kN/m/m.
		/// </summary>
		/// <value>The rigidite cylindrique section.</value>
		public Data RigiditeCylindriqueSection { get; set; }

		/// <summary>
		/// Rayon en m.
		/// </summary>
		/// <value>The rayon.</value>
		public Data Rayon { get; set; }

		/// <summary>
		/// Paramètres pour le calcul de l'inertie EI.
		/// </summary>
		/// <value>The assistant paroi.</value>
		public KReaBusinessLibraryV6.Assistants.Paroi.AssistantParoi AssistantParoi { get; set; }

		/// <summary>
		/// Vérification des caractéristiques d'écran.
		/// </summary>
		private void CheckIntegrityEI()
		{
			// For a deactivation, EI is emptied and returns unchecked, so no EI error can be
			// raised for a removed section.
			if(TypeModif == EnumTypeModifGeometrieEcran.Desactivation)
			{
				ProduitInertieSection.CopyFrom(null);
				return;
			}

			// The checked value is copied back and range-tested only when it is neither null nor
			// void, so an empty EI adds no EiInfZero error here.
			var produitInertieSectionChecked = DataHelper.CheckDataFormat(ProduitInertieSection, ErrorMessages);
			if(!DataHelper.IsNullOrVoid(produitInertieSectionChecked))
			{
				ProduitInertieSection.CopyFrom(produitInertieSectionChecked);
				// EI must be strictly positive: 0 is rejected, while a weight or a radius of 0
				// passes its own check.
				if(produitInertieSectionChecked.Value <= 0)
				{
					AddError(ProduitInertieSection,"RehausseEcranPanel.EiInfZero");
				}
			}
		}

		/// <summary>
		/// Vérification du poids propre.
		/// </summary>
		private void CheckIntegrityPP()
		{
			// Self-weight is checked for every TypeModif, deactivation included; 0 is accepted and
			// only a negative value adds PPInfZero.
			var poidsPropreSectionChecked = DataHelper.CheckDataFormat(PoidsPropreSection, ErrorMessages);
			if(!DataHelper.IsNullOrVoid(poidsPropreSectionChecked))
			{
				PoidsPropreSection.CopyFrom(poidsPropreSectionChecked);
				if(poidsPropreSectionChecked.Value < 0)
				{
					AddError(PoidsPropreSection, "RehausseEcranPanel.PPInfZero");
				}
			}
		}

		/// <summary>
		/// Vérification du niveau tête de la nouvelle section.
		/// </summary>
		private void CheckIntegrityZ0()
		{
			// When deepening, the new section starts at the current wall bottom at this phase, so
			// z0 is derived rather than entered. Only Value is assigned; the format check is
			// skipped.
			if(TypeModif == EnumTypeModifGeometrieEcran.Approfondissement)
			{
				NiveauTeteSection.Value = ProjectHelper.GetWallBottomAtPhase(ParentPhase, this).Value;
				return;
			}

			var z0Checked = DataHelper.CheckDataFormat(NiveauTeteSection, ErrorMessages);
			// When raising, z0 must lie above the current wall top. SoilHelper resolves "above"
			// using the project's level-or-depth convention, so a plain numeric comparison would
			// be wrong for depth-based projects.
			if(TypeModif == EnumTypeModifGeometrieEcran.Rehausse)
			{
				if(!DataHelper.IsNullOrVoid(z0Checked))
				{
					NiveauTeteSection.CopyFrom(z0Checked);
					var zt = ProjectHelper.GetWallTopAtPhase(ParentPhase, this);
					if(DataHelper.IsNullOrVoid(zt) || !Helpers.SoilHelper.Point1EstAuDessusDePoint2(z0Checked, zt, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
					{
						AddError(NiveauTeteSection, "RehausseEcranPanel.Z0InfTeteEcran");
					}

					// CheckNiveau returns a message key through its out parameter, and that key is
					// recorded as the error on z0.
					string errorMessage;
					if(!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.CheckNiveau(z0Checked, out errorMessage))
					{
						AddError(NiveauTeteSection, errorMessage);
						return;
					}
				}
			}
			else
			{
				// For a deactivation, z0 must fall on the wall as it stands at this phase's index
				// in the ordered phase list.
				if(!DataHelper.IsNullOrVoid(z0Checked))
				{
					NiveauTeteSection.CopyFrom(z0Checked);
					if(!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(z0Checked,ParentPhase.IndexInOrderedPhaseList, true, true, this))
					{
						AddError(NiveauTeteSection,"RehausseEcranPanel.Z0HorsEcran");
					}
				}
			}
		}

		/// <summary>
		/// Vérification du niveau pied de la nouvelle section.
		/// </summary>
		private void CheckIntegrityZf()
		{
			// When raising, the new section's base is the current wall top, so the added part sits
			// directly on the existing wall; zf is not validated.
			if(TypeModif == EnumTypeModifGeometrieEcran.Rehausse)
			{
				NiveauBaseSection.Value = ProjectHelper.GetWallTopAtPhase(ParentPhase, this).Value;
				return;
			}

			var zfChecked = DataHelper.CheckDataFormat(NiveauBaseSection, ErrorMessages);
			// When deepening, zf must lie below the current wall bottom under the same
			// level-or-depth convention, and it must also pass the project's CheckNiveau.
			if(TypeModif == EnumTypeModifGeometrieEcran.Approfondissement)
			{
				if(!DataHelper.IsNullOrVoid(zfChecked))
				{
					NiveauBaseSection.CopyFrom(zfChecked);
					var zb = ProjectHelper.GetWallBottomAtPhase(ParentPhase, this);
					if(DataHelper.IsNullOrVoid(zb) || !Helpers.SoilHelper.Point1EstEnDessousDePoint2(zfChecked, zb, ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
					{
						AddError(NiveauBaseSection, "RehausseEcranPanel.ZfInfBaseEcran");
					}

					string errorMessage;
					if (!ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.CheckNiveau(zfChecked, out errorMessage))
					{
						AddError(NiveauBaseSection, errorMessage);
						return;
					}
				}
			}
			else
			{
				// For a deactivation, zf must also fall on the wall at this phase, mirroring the
				// z0 check.
				if(!DataHelper.IsNullOrVoid(zfChecked))
				{
					NiveauBaseSection.CopyFrom(zfChecked);
					if(!ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(zfChecked,ParentPhase.IndexInOrderedPhaseList, true, true, this))
					{
						AddError(NiveauBaseSection,"RehausseEcranPanel.ZfHorsEcran");
					}
				}
			}
		}

		/// <summary>
		/// Vérification de la rigidité de l'écran.
		/// </summary>
		private void CheckIntegrityRc()
		{
			// Cylindrical stiffness applies only to a cylindrical enclosure whose section is not
			// deactivated; otherwise it is emptied. A value of 0, the default, passes the check.
			if(!EnceinteCylindrique || TypeModif == EnumTypeModifGeometrieEcran.Desactivation)
			{
				RigiditeCylindriqueSection.CopyFrom(null);
				return;
			}

			var rigiditeCylindriqueSectionChecked = DataHelper.CheckDataFormat(RigiditeCylindriqueSection, ErrorMessages);
			if(!DataHelper.IsNullOrVoid(rigiditeCylindriqueSectionChecked))
			{
				RigiditeCylindriqueSection.CopyFrom(rigiditeCylindriqueSectionChecked);
				if(rigiditeCylindriqueSectionChecked.Value < 0)
				{
					AddError(RigiditeCylindriqueSection,"RehausseEcranPanel.RcInfZero");
				}
			}
		}

		/// <summary>
		/// Vérification du rayon.
		/// </summary>
		private void CheckIntegrityR()
		{
			// The radius follows the same rule as Rc: it is emptied when it does not apply, and
			// only a negative value is rejected.
			if(!EnceinteCylindrique || TypeModif == EnumTypeModifGeometrieEcran.Desactivation)
			{
				Rayon.CopyFrom(null);
				return;
			}

			var rayonChecked = DataHelper.CheckDataFormat(Rayon, ErrorMessages);
			if(!DataHelper.IsNullOrVoid(rayonChecked))
			{
				Rayon.CopyFrom(rayonChecked);
				if(rayonChecked.Value < 0)
				{
					AddError(Rayon,"RehausseEcranPanel.RInfZero");
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionRehausseEcran"/> class.
		/// </summary>
		public ActionRehausseEcran()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionRehausseEcran"/> class.
		/// </summary>
		/// <param name="parentPhase">Parent phase.</param>
		public ActionRehausseEcran(Phase parentPhase)
		{
			// Unlike the parameterless constructor, this one builds every Data member immediately
			// and seeds Rc with 0 and R with 1. CheckIntegrity calls InitDataMembers again before
			// validating.
			ParentPhase = parentPhase;
			TypeAction = EnumActions.RehausseEcran;
			AssistantParoi = new Assistants.Paroi.AssistantParoi();
			InitDataMembers();
			RigiditeCylindriqueSection.Value = RIGIDITECYLINDRIQUE_DEFAULT_VALUE;
			Rayon.Value = RAYON_DEFAULT_VALUE;
		}

		/// <summary>
		/// Default radius of 1 and cylindrical stiffness of 0; both pass their range checks, which
		/// reject only negative values.
		/// </summary>
		private const double RAYON_DEFAULT_VALUE = 1;
		private const double RIGIDITECYLINDRIQUE_DEFAULT_VALUE = 0;

		/// <summary>
		/// Initialisation des données.
		/// </summary>
		private void InitDataMembers()
		{
			// Each member is passed in with its current instance, a short label and a data type.
			// The EI and W calls pass an extra true flag that the other members do not.
			NiveauTeteSection = DataHelper.GetInitializedData(NiveauTeteSection, "z0", EnumDataType.DistanceCote);
			NiveauBaseSection = DataHelper.GetInitializedData(NiveauBaseSection, "zf", EnumDataType.DistanceCote);
			Rayon = DataHelper.GetInitializedData(Rayon, "R", EnumDataType.DistanceCote);
			ProduitInertieSection = DataHelper.GetInitializedData(ProduitInertieSection, "EI",
				EnumDataType.ProduitInertie, true);
			PoidsPropreSection = DataHelper.GetInitializedData(PoidsPropreSection, "W", EnumDataType.PoidsSurfacique,
				true);
			RigiditeCylindriqueSection = DataHelper.GetInitializedData(RigiditeCylindriqueSection, "Rc",
				EnumDataType.RigiditeCylindrique);
		}

		/// <inheritdoc />
		public override void Transpose(double refValue)
		{
			// Only the two section levels are shifted by the reference value; EI, W, Rc and R are
			// left unchanged.
			NiveauTeteSection.Transpose(refValue);
			NiveauBaseSection.Transpose(refValue);
		}

		/// <inheritdoc />
		public override bool CheckIntegrity()
		{
			// ErrorMessages is emptied first so messages from an earlier validation run are not
			// carried into this one.
			ErrorMessages.Clear();

			InitDataMembers();
			// In external mode deepening is not offered, so the type is permanently switched to
			// Rehausse before any check runs.
			if(Configuration.ModeInterneExterne == Configuration.EnumInterne.Externe && TypeModif == EnumTypeModifGeometrieEcran.Approfondissement)
			{
				TypeModif = EnumTypeModifGeometrieEcran.Rehausse;
			}

			// All field checks must finish before the combined tests below, which compare the
			// final z0 and zf values.
			CheckIntegrityEI();
			CheckIntegrityPP();
			CheckIntegrityZf();
			CheckIntegrityRc();
			CheckIntegrityR();
			CheckIntegrityZ0();

			// Equal levels give a zero-height section; for example, z0 = zf = -5 flags both
			// fields. The test is skipped when zf is void.
			if(NiveauTeteSection.Value == NiveauBaseSection.Value && !DataHelper.IsNullOrVoid(NiveauBaseSection))
			{
				AddError(NiveauTeteSection, "RehausseEcranPanel.Z0ZfIdentiques");
				AddError(NiveauBaseSection, "RehausseEcranPanel.Z0ZfIdentiques");
			}

			// Deactivating from the initial wall head down to the initial wall foot would remove
			// the whole wall, so that case is flagged on both levels.
			if (TypeModif == EnumTypeModifGeometrieEcran.Desactivation && 
			    NiveauTeteSection.Value == ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.CoteTeteEcran.Value && 
			    NiveauBaseSection.Value == ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial().Value)
			{
				AddError(NiveauTeteSection, "RehausseEcranPanel.DesactivationEcranEntier");
				AddError(NiveauBaseSection, "RehausseEcranPanel.DesactivationEcranEntier");
			}

			return !HasError;
		}

		/// <summary>
		/// si approfondissement et (rehausse ou désactivaiton) c'est soit rehausse, soit désactivation,
		/// il faut chercher à savoir.
		/// </summary>
		/// <returns>The type desactivation.</returns>
		public EnumTypeModifGeometrieEcran GetTypeDesactivation()
		{
			// Uses reference identity, not value equality: Rehausse is returned only when a level
			// member is the very Data object returned by the helper.
			if (ReferenceEquals(NiveauTeteSection, ProjectHelper.GetWallTopAtPhase(ParentPhase, this)))
			{
				return EnumTypeModifGeometrieEcran.Rehausse;
			}
			if (ReferenceEquals(NiveauBaseSection, ProjectHelper.GetWallBottomAtPhase(ParentPhase, this)))
			{
				return EnumTypeModifGeometrieEcran.Rehausse;
			}
			return EnumTypeModifGeometrieEcran.Desactivation;
		}

		/// <summary>
		/// Renvoi les string pour impression des données.
		/// </summary>
		/// <returns>The string to print.</returns>
		/// <param name="forElu">If set to <c>true</c> for elu.</param>
		public override List<string> GetStringToPrint(bool forElu)
		{
			// The heading key combines the class name and the type, e.g.
			// "KreaPrintSynthPhas.ActionRehausseEcran.Rehausse", looked up in the Controls group.
			List<string> stringList = new List<string>();
			stringList.Add(string.Format("{0}",
				Project.Localizer[
					string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), TypeModif.ToString()),
					Localization.LocalizedGroup.Controls]));

			// Each case prints only the levels the user enters: zf for deepening, z0 for raising,
			// and both for a deactivation.
			switch (TypeModif)
			{
				case EnumTypeModifGeometrieEcran.Approfondissement:
					stringList.Add(string.Format("\t{0} {1}",
						Project.Localizer[
							string.Format("KreaPrintSynthPhas.{0}.NiveauBaseSection", GetType().Name.ToString()),
							Localization.LocalizedGroup.Controls],NiveauBaseSection.DisplayUnitAndValue));
					break;
				case EnumTypeModifGeometrieEcran.Desactivation:
					stringList.Add(string.Format("\t{0} {1}",
						Project.Localizer[
							string.Format("KreaPrintSynthPhas.{0}.NiveauTeteSection", GetType().Name.ToString()),
							Localization.LocalizedGroup.Controls],NiveauTeteSection.DisplayUnitAndValue));
					stringList.Add(string.Format("\t{0} {1}",
						Project.Localizer[
							string.Format("KreaPrintSynthPhas.{0}.NiveauBaseSection", GetType().Name.ToString()),
							Localization.LocalizedGroup.Controls],NiveauBaseSection.DisplayUnitAndValue));
					break;
				case EnumTypeModifGeometrieEcran.Rehausse:
					stringList.Add(string.Format("\t{0} {1}",
						Project.Localizer[
							string.Format("KreaPrintSynthPhas.{0}.NiveauTeteSection", GetType().Name.ToString()),
							Localization.LocalizedGroup.Controls],NiveauTeteSection.DisplayUnitAndValue));
					break;
			}
		
			// A deactivated section has no properties, so EI, W, Rc and R are printed only for the
			// other two types.
			if(TypeModif != EnumTypeModifGeometrieEcran.Desactivation)
			{
				stringList.Add(string.Format("\t{0} {1}",
					Project.Localizer[
						string.Format("KreaPrintSynthPhas.{0}.ProduitInertieSection", GetType().Name.ToString()),
						Localization.LocalizedGroup.Controls],ProduitInertieSection.DisplayUnitAndValue));

				// Self-weight is printed only when the project performs ULS checks.
				if(ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.EffectuerVerificationsELU)
				{
					stringList.Add(string.Format("\t{0} {1}",
						Project.Localizer[
							string.Format("KreaPrintSynthPhas.{0}.PoidsPropreSection", GetType().Name.ToString()),
							Localization.LocalizedGroup.Controls],PoidsPropreSection.DisplayUnitAndValue));
				}

				// The project's cylindrical flag is printed as a localized yes or no, followed by
				// the stiffness and the radius.
				if(ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.EnceinteCylindrique)
				{
					stringList.Add(string.Format("\t{0} {1}",
						Project.Localizer[
							string.Format("KreaPrintSynthPhas.{0}.EnceinteCylindrique", GetType().Name.ToString()),
							Localization.LocalizedGroup.Controls],
						Project.Localizer[
							string.Format("CommonMessages.{0}", EnceinteCylindrique ? "Oui" : "Non" ),
							Localization.LocalizedGroup.Messages]));

					if (EnceinteCylindrique)
					{
						stringList.Add(string.Format("\t{0} {1}",
							Project.Localizer[
								string.Format("KreaPrintSynthPhas.{0}.RigiditeCylindriqueSection", GetType().Name.ToString()),
								Localization.LocalizedGroup.Controls], RigiditeCylindriqueSection.DisplayUnitAndValue));
					}

					if (EnceinteCylindrique)
					{
						stringList.Add(string.Format("\t{0} {1}",
							Project.Localizer[
								string.Format("KreaPrintSynthPhas.{0}.RayonSection", GetType().Name.ToString()),
								Localization.LocalizedGroup.Controls], Rayon.DisplayUnitAndValue));
					}
				}
			}
			return stringList;
		}

		#region Méthodes utilisées dans l'importation de données du fichier Dat2

		/// <inheritdoc />
		public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
		{
			// Dat2 parameters 2, 3 and 5 hold z0, EI and Rc, each converted to its data type; the
			// other members keep their current values.
			NiveauTeteSection.Value = oLine.ParametreValueConverted(2, EnumDataType.DistanceCote);
			ProduitInertieSection.Value = oLine.ParametreValueConverted(3, EnumDataType.ProduitInertie);
			RigiditeCylindriqueSection.Value = oLine.ParametreValueConverted(5, EnumDataType.RigiditeCylindrique);
		}

		#endregion

		/// <inheritdoc />
		public override string GetLocalizedActionName()
		{
			// The displayed name comes from TypeAction, which the parameterized constructor sets
			// to RehausseEcran.
			return TypeAction.LocalizedString();
		}

		/// <summary>
		///  indique si d'approfondissement, rehausse ou désactivation d'écran
		/// </summary>
		public enum EnumTypeModifGeometrieEcran
		{
			/// <summary>
			/// Rehausse is the first member, value 0, so a TypeModif that was never assigned reads
			/// as Rehausse.
			/// </summary>
			Rehausse, 
			Desactivation,
			Approfondissement 
		}

    }
}
