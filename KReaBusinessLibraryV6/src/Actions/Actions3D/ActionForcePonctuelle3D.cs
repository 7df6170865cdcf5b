/*
 * Models a point force with three components applied at one node of a 3D project, checked for a
 * phase and printed in phase summaries. The action fills its three ConvertibleData components when
 * built and again at the start of each CheckIntegrity, so validation always works on set members.
 * Format checks run unless the action deactivates; only an activating action also checks its node
 * and rejects a node that another active point force at the phase already uses. The second class
 * wraps one action and exposes its coordinates and components as columns, plus a Number refreshed
 * from the action on each check.
 */
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
	public class ActionForcePonctuelle3D : ActionDesactivable, ISingleCoordinateAction
	{
		public ConvertibleData.Data ValeurForceX { get; set; }

		public ConvertibleData.Data ValeurForceY { get; set; }

		public ConvertibleData.Data ValeurForceZ { get; set; }

		/// <summary>
		/// Built with the instance, so Noeud is non-null until a caller assigns another value.
		/// </summary>
		public ScreenPointCoordinates Noeud { get; set; } = new ScreenPointCoordinates();

		/// <summary>
		/// Constructeur par défaut
		/// </summary>
		public ActionForcePonctuelle3D()
		{
			this.InitInfos();
		}

		/// <summary>
		/// Chains to this() so type, side and data members are set before the parent phase is
		/// stored.
		/// </summary>
		public ActionForcePonctuelle3D(Phase parentPhase)
			: this()
		{
			this.ParentPhase = parentPhase;
		}

		private void InitInfos()
		{
			this.TypeAction = EnumActions.ForcePonctuelle3D;
			this.CoteApplication = EnumCoteParoi.Gauche;
			InitDataMembers();
		}

		/// <summary>
		/// INIT des ConvertibleData
		/// </summary>
		protected virtual void InitDataMembers()
		{
			// Each component gets its label and the Effort unit type; InitDataMembers runs again
			// in CheckIntegrity before validation.
			this.ValeurForceX = ConvertibleData.DataHelper.GetInitializedData(this.ValeurForceX, "Qx", ConvertibleData.EnumDataType.Effort);
			this.ValeurForceY = ConvertibleData.DataHelper.GetInitializedData(this.ValeurForceY, "Qy", ConvertibleData.EnumDataType.Effort);
			this.ValeurForceZ = ConvertibleData.DataHelper.GetInitializedData(this.ValeurForceZ, "Qz", ConvertibleData.EnumDataType.Effort);
		}

		public override bool CheckIntegrity()
		{
			InitDataMembers();

			// Clears messages first so errors from an earlier call are not carried into this
			// result.
			ErrorMessages.Clear();
			// Runs for Activer and Modifier alike; a deactivation has no values of its own to
			// check.
			if (TypeActivation != EnumActiverDesactiver.Desactiver)
			{
				// CheckDataFormat adds any format error to ErrorMessages, and the checked value is
				// copied back only when present, so a bad entry leaves the stored component as it
				// was.
				var valeurForceX = ConvertibleData.DataHelper.CheckDataFormat(this.ValeurForceX, ErrorMessages);
				if (!ConvertibleData.DataHelper.IsNullOrVoid(valeurForceX))
					this.ValeurForceX.CopyFrom(valeurForceX);

				var valeurForceY = ConvertibleData.DataHelper.CheckDataFormat(this.ValeurForceY, ErrorMessages);
				if (!ConvertibleData.DataHelper.IsNullOrVoid(valeurForceY))
					this.ValeurForceY.CopyFrom(valeurForceY);

				var valeurForceZ = ConvertibleData.DataHelper.CheckDataFormat(this.ValeurForceZ, ErrorMessages);
				if (!ConvertibleData.DataHelper.IsNullOrVoid(valeurForceZ))
					this.ValeurForceZ.CopyFrom(valeurForceZ);
			}

			if (TypeActivation == EnumActiverDesactiver.Activer)
			{
				// Node position matters only when the force is created, so only Activer checks it.
				Noeud.CheckIntegrity(ErrorMessages, this.ParentPhase);

				List<ActionForcePonctuelle3D> forcesPonctuelles3D = ActionHelper.GetActionsActivesAtPhase(EnumActions.ForcePonctuelle3D, ParentPhase, true, this).Cast<ActionForcePonctuelle3D>().ToList();
				if (forcesPonctuelles3D != null && forcesPonctuelles3D.Count > 0)
				{
					int i = 0;
					bool duplication = false;
					// Stops at the first match: with forces at nodes A and B and this one at A,
					// the loop ends after index 0 and one error is added.
					while (!duplication && i < forcesPonctuelles3D.Count)
					{
						duplication = forcesPonctuelles3D[i].Noeud.AreSameCoordinates(Noeud);
						i++;
					}
					if (duplication)
					{
						this.AddError(null, "ForcePonctuellePanel3D.ForcePonctuelleDuplication");
					}
				}

			}

			return !this.HasError;
		}

		public override List<string> GetStringToPrint(bool forElu)
		{
			List<string> listeAssociee = new List<string>();

			switch (TypeActivation)
			{
				case EnumActiverDesactiver.Activer:
					// Activer prints this action's own number followed by z, x, y and the three
					// components; Desactiver and Modifier print the number of ActionCible instead.
					listeAssociee.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}", GetType().Name.ToString()), LocalizedGroup.Controls], NumeroAction));
					listeAssociee.Add("\tz " + Noeud.LevelPoint.DisplayUnitAndValue);
					listeAssociee.Add("\tx " + Noeud.GlobalX.DisplayUnitAndValue);
					listeAssociee.Add("\ty " + Noeud.GlobalY.DisplayUnitAndValue);
					listeAssociee.Add("\tQx " + ValeurForceX.DisplayUnitAndValue);
					listeAssociee.Add("\tQy " + ValeurForceY.DisplayUnitAndValue);
					listeAssociee.Add("\tQz " + ValeurForceZ.DisplayUnitAndValue);
					break;

				case EnumActiverDesactiver.Desactiver:
					listeAssociee.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), EnumActiverDesactiver.Desactiver), LocalizedGroup.Controls], ActionCible.NumeroAction));
					break;
				case EnumActiverDesactiver.Modifier:
					// A modification prints only the force values, not the node.
					listeAssociee.Add(string.Format("{0} n°{1}", Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), EnumActiverDesactiver.Modifier), LocalizedGroup.Controls], ActionCible.NumeroAction));
					listeAssociee.Add("\tQx " + ValeurForceX.DisplayUnitAndValue);
					listeAssociee.Add("\tQy " + ValeurForceY.DisplayUnitAndValue);
					listeAssociee.Add("\tQz " + ValeurForceZ.DisplayUnitAndValue);
					break;
			}

			return listeAssociee;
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

		public override void Transpose(double refValue)
		{
			// Only the level is shifted; the global x and y of the node stay the same.
			Noeud.LevelPoint.Transpose(refValue);
		}
	}

	public class ActionForcePonctuelle3DMultipleLine
	{
		internal ConvertibleData.Data _number;

		public ActionForcePonctuelle3D ForceAction { get; set; }

		public ActionForcePonctuelle3DMultipleLine()
		{
			_number = ConvertibleData.DataHelper.GetInitializedData(_number, "Number", ConvertibleData.EnumDataType.Entier);
		}

		/// <summary>
		/// The parameterless constructor leaves ForceAction null; this one creates a new action for
		/// the phase.
		/// </summary>
		public ActionForcePonctuelle3DMultipleLine(Phase parentPhase) : this()
		{
			ForceAction = new ActionForcePonctuelle3D(parentPhase);
		}

		public ConvertibleData.Data Number { get { return _number; } }

		/// <summary>
		/// These properties return the wrapped action's own Data objects, so edits through them
		/// change the action, and they need ForceAction to be set.
		/// </summary>
		public ConvertibleData.Data Z => ForceAction.Noeud.LevelPoint;

		public ConvertibleData.Data X => ForceAction.Noeud.GlobalX;

		public ConvertibleData.Data Y => ForceAction.Noeud.GlobalY;

		public ConvertibleData.Data Qx => ForceAction.ValeurForceX;

		public ConvertibleData.Data Qy => ForceAction.ValeurForceY;

		public ConvertibleData.Data Qz => ForceAction.ValeurForceZ;

		public bool CheckIntegrity()
		{
			// With no wrapped action the line is invalid and Number is left untouched.
			if (ForceAction == null)
			{
				return false;
			}

			// Number is refreshed from the action before the check so the column shows the current
			// action number.
			_number.Value = ForceAction.NumeroAction;

			if (!ForceAction.CheckIntegrity()) { return false; }
			return true;
		}

		public List<string> GetStringToPrint()
		{
			if (ForceAction == null)
			{
				return new List<string>();
			}
			return new List<string> {
				string.Format("\tForce ponctuelle n°{0} :", ForceAction.NumeroAction),
				"\t\tz = " + (Z?.DisplayValueAndUnit ?? ForceAction.Noeud.LevelPoint.DisplayValueAndUnit),
				"\t\tx = " + ForceAction.Noeud.GlobalX.DisplayValueAndUnit,
				"\t\ty = " + ForceAction.Noeud.GlobalY.DisplayValueAndUnit,
				"\t\tQx = " + ForceAction.ValeurForceX.DisplayValueAndUnit,
				"\t\tQy = " + ForceAction.ValeurForceY.DisplayValueAndUnit,
				"\t\tQz = " + ForceAction.ValeurForceZ.DisplayValueAndUnit
			};
		}
	}
}
