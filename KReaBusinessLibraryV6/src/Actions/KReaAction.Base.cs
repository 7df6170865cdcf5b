using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Action de base à toutes les actions du calcul KREA
    /// </summary>
    [XmlInclude(typeof(ActionAncrageLiaison))]
    [XmlInclude(typeof(ActionAppuiSurfacique))]
    [XmlInclude(typeof(ActionButon))]
    [XmlInclude(typeof(ActionChargeTrapezoidale))]
    [XmlInclude(typeof(ActionCoefficientMEL))]
    [XmlInclude(typeof(ActionCoefficientPartiels))]
    [XmlInclude(typeof(ActionDalle))]
    [XmlInclude(typeof(Obsoletes.ActionDeplacement))]
    [XmlInclude(typeof(ActionEncastrement))]
    [XmlInclude(typeof(ActionExcavationEau))]
    [XmlInclude(typeof(ActionForceLineaire))]
    [XmlInclude(typeof(Obsoletes.ActionGradientHydraulique))]
    [XmlInclude(typeof(ActionHydraulique))]
    [XmlInclude(typeof(ActionLierne))]
    [XmlInclude(typeof(ActionModificationFacteurBetaD))]
    [XmlInclude(typeof(ActionModificationRaideurEcran))]
    [XmlInclude(typeof(ActionMoment))]
    [XmlInclude(typeof(ActionOptionKranz))]
    [XmlInclude(typeof(ActionPoseBlindage))]
    [XmlInclude(typeof(ActionPousseeReduite))]
    [XmlInclude(typeof(ActionPousseeButeeImposee))]
    [XmlInclude(typeof(Obsoletes.ActionPressionMaximale))]
    [XmlInclude(typeof(ActionRedefinitionCouchesSols))]
    [XmlInclude(typeof(ActionRehausseEcran))]
    [XmlInclude(typeof(ActionRemblaiement))]
    [XmlInclude(typeof(ActionRisberme))]
    [XmlInclude(typeof(ActionSurchargeBoussinesq))]
    [XmlInclude(typeof(ActionSurchargeCaquot))]
    [XmlInclude(typeof(ActionSurchargeCaquotPhasage))]
    [XmlInclude(typeof(ActionSurchargeGraux))]
    [XmlInclude(typeof(ActionTirant))]
    [XmlInclude(typeof(ActionSeisme))]
    // 3D
    [XmlInclude(typeof(Actions3D.ActionExcavation3D))]
    [XmlInclude(typeof(Actions3D.ActionLierne3D))]
    [XmlInclude(typeof(Actions3D.ActionPoutre3D))]
    [XmlInclude(typeof(Actions3D.ActionHydraulique3D))]
    [XmlInclude(typeof(Actions3D.ActionTirantScelle3D))]
    [XmlInclude(typeof(Actions3D.ActionTirantLiaison3D))]
    [XmlInclude(typeof(Actions3D.ActionRemblaiement3D))]
    [XmlInclude(typeof(ActionDalle3D))]
    [XmlInclude(typeof(Actions3D.ActionSurchargeCaquot3D))]
    [XmlInclude(typeof(Actions3D.ActionSurchargeBoussinesq3D))]
    [XmlInclude(typeof(Actions3D.ActionModificationEcran3D))]
    [XmlInclude(typeof(Actions3D.ActionBracon3D))]
    [XmlInclude(typeof(Actions3D.ActionRadier3D))]
    [XmlInclude(typeof(Actions3D.ActionButon3D))]
    [XmlInclude(typeof(ActionRedefinitionCouchesSols3D))]
    [XmlInclude(typeof(Actions3D.ActionForcePonctuelle3D))]
    [XmlInclude(typeof(Actions3D.ActionPousseeButeeImposee3d))]
    [XmlInclude(typeof(Actions3D.ChargeSurfacique3D))]
    [XmlInclude(typeof(Actions3D.Buton3DMultiple))]
    [XmlInclude(typeof(Actions3D.TirantScelle3DMultiple))]
    [XmlInclude(typeof(Actions3D.Poutre3DMultiple))]
    [XmlInclude(typeof(Actions3D.ForcePonctuelle3DMultiple))]
    [XmlType("Action")] // Conservation de l'appellation de la classe sur le fichier d'échange
    public abstract class KReaAction : IEventSource<KReaAction>, ITransposable, IPrintableAction, IValidatableModel
    {
        // Bounds for an elastic behaviour value, symmetric about zero at plus or minus ten to the
        // tenth power; the class itself never reads them.
        public const Double COMPORTEMENT_ELASTIQUE_MIN_VALUE = -1E+10;
        public const Double COMPORTEMENT_ELASTIQUE_MAX_VALUE = 1E+10;

        [XmlIgnore]
        public Phase ParentPhase { get; set; }
        /// <summary>
        /// Type de l'action
        /// </summary>
        public EnumActions TypeAction { get; set; }
        /// <summary>
        /// Côté d'application de l'action
        /// </summary>
        public EnumCoteParoi CoteApplication { get; set; }
        /// <summary>
        /// Identifiant unique de l'action
        /// </summary>
        public Guid Identifiant { get; set; }

        // Not serialized, so after XML loading the list holds only what later checks add; the
        // constructor makes sure it is never null for a new instance.
        [XmlIgnore]
        public ErrorMessages ErrorMessages { get; set; }
        // Reflects only this action's own list; errors also pushed to a Data by AddError are
        // counted here once.
        public Boolean HasError
        {
            get
            {
                return ErrorMessages.HasError;
            }
        }

        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        protected KReaAction()
        {
            // Every new action gets a fresh Guid; deserialization then overwrites it with the
            // stored value, so numbering and lookups by Identifiant stay stable across saves.
            Identifiant = Guid.NewGuid();
            TypeAction = EnumActions.NotSet;
            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Renvoie l'écran auquel appartient l'action (écran 2 uniquement pour un projet double écran)
        /// </summary>
        public Project.EnumEcran GetNumEcran()
        {
            // Defaults to the first wall; the second is returned only in a double-wall project
            // whose second data set owns this action's phasing.
            Project.EnumEcran numEcran = Project.EnumEcran.Ecran1;
            // Assumes ParentPhase and its whole parent chain are set; an action not yet attached
            // to a phase throws here.
            var donneesProjet = ParentPhase.ParentPhasage.ParentDonneesProjet;
            Project parentProject = donneesProjet.ParentProject;
            if (parentProject.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran
                && donneesProjet.Equals(parentProject.DonneesProjet2))
            {
                numEcran = Project.EnumEcran.Ecran2;
            }
            return numEcran;
        }

        /// <summary>
        /// Vérification de l'intégrité de l'action
        /// </summary>
        /// <returns>vrai si l'action est cohérente avec le phasage</returns>
        /// <remarks>Le résultat calculé est enregistré dans la liste ErrorMessages si le résultat de la méthode est faux.</remarks>
        public abstract Boolean CheckIntegrity();

        /// <summary>
        /// Renvoie le nom localisé de l'action
        /// </summary>
        /// <returns>le nom localisé de l'action</returns>
        public abstract String GetLocalizedActionName();

        /// <summary>
        /// Renvoie la liste contenant les chaines de caractère suivants, dans l'ordre :
        ///   - code juste de l'action
        ///   - description longue (obsolète depuis KREA 1.9)
        ///   - description des données numériques des actions
        ///   - description des unités des données numériques des actions
        ///   - code de l'axe commun de l'action
        ///   - commentaire (obsolète depuis KREA 1.9)
        ///   - référence du commentaire (obsolète depuis KREA 1.9)
        ///   - code de l'axe de l'action et des natures des valeurs (R ou G) (obsolète depuis KREA 1.9 - Les informations nécessaires n'ont pas été migrées en B6)
        /// </summary>
        /// <param name="forElu">true si génération des chaines pour ELU</param>
        /// <returns>la liste contenant les chaines de caractère </returns>
        public abstract List<String> GetStringToPrint(bool forElu);

        /// <summary>
        /// Creation d'une action à partir d'une chaine de caractère (ligne d'action Kompass)
        /// </summary>
        /// <param name="oLine">Section/ligne/mot de l'action</param>
        public abstract void InitFromDataLineDescriptor(IDataLineDescriptor oLine);

        /// <summary>
        /// Transposition de l'action en valeur relative (par rapport au TN)
        /// </summary>
        /// <param name="refValue"></param>
        public abstract void Transpose(double refValue);

        /// <summary>
        /// Renvoie le numéro d'ordre de l'action dans le phasage.
        /// </summary>
        [XmlIgnore]
        public virtual int NumeroAction => GetNumeroActionInPhasage();

        /// <summary>
        /// Déplace l'action sur l'écran Wall
        /// </summary>
        /// <param name="wall">Ou déplacer l'action</param>
        public void SwitchToWall(Project.EnumEcran wall)
        {
            // Phase index is taken in branch-hierarchy order so the action lands in the phase at
            // the same position on the destination wall.
            Project.EnumEcran actuWall = GetActuWall();
            Project parentProject = this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject;
            int phaseIndex = this.ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy().IndexOf(this.ParentPhase);
            // Moving to the wall it is already on does nothing.
            if (wall != actuWall)
            {
                Phasage dest = wall == Project.EnumEcran.Ecran1 ? parentProject.DonneesProjet1.Phasage : parentProject.DonneesProjet2.Phasage;
                // Requires the destination phasing to have at least as many phases as the source;
                // otherwise the indexer throws before anything is moved.
                Phase destPhase = dest.GetPhasesOrderedByBranchHierarchy()[phaseIndex];
                // Remove, add, then repoint ParentPhase: if ParentPhase were changed first, the
                // Remove would target the wrong list.
                this.ParentPhase.Actions.Remove(this);
                destPhase.Actions.Add(this);
                this.ParentPhase = destPhase;
            }
        }

        /// <summary>
        /// Inverse le sens d'action (en changeant de côté d'application)
        /// </summary>
        public virtual void InverseAction()
        {
            // Only left and right swap; any other side value is kept unchanged.
            switch (CoteApplication)
            {
                case EnumCoteParoi.Gauche:
                    CoteApplication = EnumCoteParoi.Droite;
                    break;
                case EnumCoteParoi.Droite:
                    CoteApplication = EnumCoteParoi.Gauche;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Renvoie l'écran correspondant à l'action
        /// </summary>
        public Project.EnumEcran GetActuWall()
        {
            Project parentProject = this.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject;
            // Reference comparison: anything not owned by the first data set counts as the second
            // wall, without checking the project type as GetNumEcran does.
            if (this.ParentPhase.ParentPhasage.ParentDonneesProjet != parentProject.DonneesProjet1)
            {
                return Project.EnumEcran.Ecran2;
            }
            return Project.EnumEcran.Ecran1;
        }

        /// <summary>
        /// Ajoute une erreur à la fois à l'objet et sa donnée si la donnée n'est pas null.
        /// </summary>
        /// <param name="data">La donnée associée à l'erreur</param>
        /// <param name="message">Le message d'erreur</param>
        public void AddError(Data data, string message)
        {
            // The message is always recorded on the action; it is duplicated on the field only
            // when one is given, so the UI can flag that field.
            ErrorMessages.Add(message);
            if (data != null)
            {
                data.ErrorMessages.Add(message);
            }
        }

        ///<Summary>
        /// Renvoie le numéro d'ordre de l'action dans le phasage
        /// c'est à dire le numéro affiché dans le calcul
        ///</summary>
        protected int GetNumeroActionInPhasage()
        {
            // The number depends on the action's position among actions of the same type in the
            // whole phasing, so it changes whenever actions are added, removed or reordered.
            return ParentPhase.ParentPhasage.CalcActionNumber(Identifiant, TypeAction);
        }

        #region Events

        /// <summary>
        /// Renvoie la liste contenant les chaines de caractère suivants, dans l'ordre :
        ///   - code juste de la sous-action
        ///   - description longue
        ///   - description des données numériques d'une sous-action
        ///   - description des unités des données numériques d'unr sous-action
        ///   - code de l'axe commun de la sous-action
        ///   - commentaire
        ///   - référence du commentaire
        /// </summary>
        /// <returns>la liste contenant les chaines de caractère </returns>
        public virtual List<String> GetSubStringToPrint(bool inLine)
        {
            // Default for actions without sub-actions: an empty list, never null.
            return new List<string>();
        }

        // Raised after a save so views refresh; may have no subscriber.
        public event Action<KReaAction> Updated;
        // Invoked without a null check: OnNeedSaveTo throws if nothing subscribed to SaveTo.
        public event Action<KReaAction> SaveTo;
        public event Action<KReaAction> ShallUnsubscribe;
        // Order matters: changes are saved first, then listeners are told, then the project is
        // flagged as modified.
        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            SaveTo(this); // Sauvegarde modifs action
            Updated?.Invoke(this); // Evenement MaJ action

            // Modification Projet
            if (ParentPhase != null
                && ParentPhase.ParentPhasage != null
                && ParentPhase.ParentPhasage.ParentDonneesProjet != null
                && ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject != null)
            {
                ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.FireProjectUpdatedEvent();
            }
        }

        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            // A null source type means "all sources"; otherwise only a notice about this exact
            // runtime type clears the handlers.
            if (mySourceType == null || mySourceType == GetType())
            {
                // Handlers are dropped before ShallUnsubscribe fires, so subscribers reacting to
                // it can no longer receive updates or saves.
                Updated = null;
                SaveTo = null;
                ShallUnsubscribe?.Invoke(this);
                ShallUnsubscribe = null;
            }
        }

        #endregion Events

        // Linear search by Guid; returns false for an empty list.
        internal static Boolean SearchActionInListDesactivableByGuid(IList<KReaAction> tempList, Guid actionGuid)
        {
            Boolean result = false;

            foreach (KReaAction oAction in tempList)
            {
                if (oAction.Identifiant == actionGuid)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Renvoie le nom et le n° qui apparaîtra dans la liste de sélection des actions à modifier.
        /// </summary>
        /// <returns>le nom et le n°.</returns>
        public string DisplayName => $"{TypeAction.LocalizedString()} {NumeroAction}";
    }
}
