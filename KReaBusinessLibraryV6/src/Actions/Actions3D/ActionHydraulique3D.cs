using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
	/// <summary>
	/// Water step for one wall side; NumeroEcran selects which wall it applies to, 0 meaning the
	/// wall-soil interaction.
	/// </summary>
	public class ActionHydraulique3D : ActionHydraulique, IChoiceScreen
	{
		/// <summary>
		/// Constructeur par défaut
		/// </summary>
		public ActionHydraulique3D() : base() { }

		/// <summary>
		/// Numero de l'écran auquel s'applique l'eau (0, 1 ou 2)
		/// L'écran 0 représente une intéraction ecran-sol 
		/// </summary>
		public int NumeroEcran { get; set; }

		public ActionHydraulique3D(Phase parentPhase) : base(parentPhase)
		{
			this.TypeAction = EnumActions.ActionHydraulique3D;
		}

		public override bool CheckIntegrity()
		{
			// In the initial phase the screen number is forced to 0 before the base checks run.
			if (this.ParentPhase.PreviousPhase == null)
				this.NumeroEcran = TousLesEcrans;

			bool retour = base.CheckIntegrity();
			if (this.ParentPhase.PreviousPhase == null)
			{
				// The initial phase needs exactly two water steps, one per side and with identical
				// content; zero others, two or more others, the same side or differing content are
				// all errors.
				List<KReaAction> eauInitiale = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.ActionHydraulique3D, this.ParentPhase.ParentPhasage.InitialPhase, true);
				eauInitiale.Remove(this);
				if (eauInitiale.Count >= 2)
				{
					AddError(null, "CommonErrors.CoteApplicationNonDisponible");
					retour = false;
				}
				else if (eauInitiale.Count == 1)
				{
					ActionHydraulique3D eau2 = (ActionHydraulique3D)eauInitiale[0];
					if (eau2.CoteApplication == this.CoteApplication || !IsIdenticalTo(eau2))
					{
						AddError(null, "CommonErrors.WaterInitial");
						retour = false;
					}
				}
				else
				{
					AddError(null, "CommonErrors.WaterInitial");
					retour = false;
				}
			}
			else
			{
				// In later phases two steps on the same side conflict when either one targets
				// screen 0 or both target the same screen; two steps on distinct nonzero screens
				// may share a side.
				foreach (KReaAction act in this.ParentPhase.Actions)
				{
					if (act.Identifiant != this.Identifiant && act is ActionHydraulique3D eau2 && eau2.CoteApplication == this.CoteApplication)
					{
						if (this.NumeroEcran == TousLesEcrans || eau2.NumeroEcran == TousLesEcrans || eau2.NumeroEcran == this.NumeroEcran)
						{
							AddError(null, "CommonErrors.CoteApplicationNonDisponible");
							retour = false;
							break;
						}
					}
				}
			}


			return retour;
		}
	}
}
