using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.Actions.Actions3D;

namespace KReaBusinessLibraryV6.Actions
{

    /// <summary>
    /// Classe qui permet de créer un lien vers une action désactivée.
    /// Partagé entre les actions DALLE/RETENUE
    /// </summary>
    public abstract class ActionDesactivable : KReaAction, IDoubleActivation
    {
        #region Proprietes

        /// <summary>
        /// Setting this to Activer also clears the target, so an activating action never keeps a
        /// link.
        /// </summary>
        private EnumActiverDesactiver _typeActivation;
        public EnumActiverDesactiver TypeActivation
        {
            get { return _typeActivation; }
            set
            {
                _typeActivation = value;
                if (_typeActivation == EnumActiverDesactiver.Activer)
                    this.ActionCible = null;
            }
        }

        public Guid GuidActionDesactive { get; set; }

        /// <summary>
        /// Fonction virtuelle pour connaitre le type d'action des élèments actifs/actif&désactif
        /// </summary>
        /// <returns>Bool de d'état</returns>
        protected virtual bool IsDesactivatedByExcRemb()
        {
            return false;
        }

        [XmlIgnore]
        public ActionDesactivable ActionOriginelle
        {
            get
            {
                // Walks the chain of targets until it reaches the first Activer action. Returns
                // null if the chain breaks; a cyclic chain would never end.
                ActionDesactivable retour = this.ActionCible;
                while (retour != null)
                {
                    if (retour.TypeActivation == EnumActiverDesactiver.Activer)
                        return retour;
                    retour = retour.ActionCible;
                }
                return null;
            }
        }
        [XmlIgnore]
        public ActionDesactivable ActionCible
        {
            get
            {
                // The target is found by its Guid each time it is read, so it becomes null once
                // that action leaves the phasing.
                if (this.GuidActionDesactive == Guid.Empty || ParentPhase == null)
                    return null;
                // On récupère l'action désactivée uniquement si ce n'est pas une action de désactivation
                if (ActionHelper.GetActionInPhasageByGUID(ParentPhase.ParentPhasage, GuidActionDesactive) is ActionDesactivable actionDesactivee)
                {
                    return actionDesactivee;
                }

                return null;
            }
            set
            {
                if (value != null)
                    this.GuidActionDesactive = value.Identifiant;
                else
                    this.GuidActionDesactive = Guid.Empty;
            }
        }

        [XmlIgnore]
        public ActionDesactivable ActionDesactivation
        {
            get
            {
                // Si l'action est désactivante : on retourne null. Il s'agit de la recherche inverse (On cherche l'action, pas la ciblée.)
                if (GuidActionDesactive != Guid.Empty)
                    return null;
                // Phases are scanned in branch-hierarchy order, so the first matching disable is
                // returned.
                foreach (Phase p in ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy()) // Regle du plus fin possible
                {
                    IEnumerable<KReaAction> enumerable = ActionHelper.GetListeDesActionsDuType(p, TypeAction);
                    foreach (KReaAction act in enumerable)
                    {
                        if (act is ActionDesactivable)
                        {
                            ActionDesactivable actPhase = (ActionDesactivable)act;
                            if (actPhase.TypeActivation == EnumActiverDesactiver.Desactiver && actPhase.GuidActionDesactive == this.Identifiant)
                                return actPhase;
                        }
                    }
                }
                return null;
            }
        }

        public override bool CheckIntegrity()
        {
            // Clearain des fausses desactivations si c'est la seule
            if (this.TypeActivation != EnumActiverDesactiver.Activer && this.GetDesactivableActions().Count == 0)
            {
                this.TypeActivation = EnumActiverDesactiver.Activer;
            }
            
            return true;
        }

        #endregion
        private string _userDefinedName = string.Empty;
        public string UserDefinedName
        {
            get { return _userDefinedName; }
            set { _userDefinedName = value; }
        }

        protected ActionDesactivable()
        {
            this.TypeActivation = EnumActiverDesactiver.Activer;
            this.GuidActionDesactive = Guid.Empty;
        }

        /// <summary>
        /// Méthode permettant d'obtenir la liste des actions qui peuvent être désactivées
        /// Prend en compte la phase courante
        /// </summary>
        /// <returns></returns>
        public List<ActionDesactivable> GetDesactivableActions()
        {
            List<KReaAction> actionsActivees = ActionHelper.GetActionsActivesAtPhase(TypeAction, ParentPhase, true, this);
            var actionsCandidate = new List<ActionDesactivable>();
            // Phases from the current phase's tree, used below to check what comes after each
            // candidate.
            var phasesAllTree = ParentPhase.GetAllParentPhases();

            // Dictionnaire les actions désactivées
            HashSet<Guid> disabledActionRefsInCurrentPhase = new HashSet<Guid>();
            // Collects both the direct target and the active origin of every other disable or
            // modify action in this phase, so the same slab is not offered twice.
            foreach (KReaAction actP in ParentPhase.Actions)
            {
                if (actP is ActionDesactivable dalleActP
                    && dalleActP.Identifiant != this.Identifiant
                    && dalleActP.TypeAction == TypeAction
                    && dalleActP.TypeActivation != EnumActiverDesactiver.Activer
                    && dalleActP.ActionCible != null)
                {
                    ActionDesactivable candidateActionOrigin = dalleActP.ActionOriginelle ?? dalleActP.ActionCible;
                    disabledActionRefsInCurrentPhase.Add(candidateActionOrigin.Identifiant);
                    disabledActionRefsInCurrentPhase.Add(dalleActP.ActionCible.Identifiant);
                }
            }

            foreach (ActionDesactivable actD in actionsActivees)
            {
                bool useActionActive = true;
                // Si l'action candidate est une action d'activation et que l'on est dans la meme phase
                if (actD.TypeActivation == EnumActiverDesactiver.Activer && actD.ParentPhase == ParentPhase)
                    useActionActive = false;

                // si utilisable, vérification de sa phase parente
                if (useActionActive)
                {
                    // Disable or modify actions defined in this very phase are excluded too.
                    if (actD.ParentPhase == ParentPhase && actD.TypeActivation != EnumActiverDesactiver.Activer)
                        // Si cette action est en fait définie dans sa phase, on ne l'utilise pas
                        useActionActive = false; 
                }
                // si utilisable, vérification que l'action d'origine ne soit pas listée parmi les autres disponibles
                if (useActionActive)
                {
                    ActionDesactivable curAction = actD.ActionOriginelle ?? actD;
                    if(disabledActionRefsInCurrentPhase.Contains(actD.Identifiant)
                       || disabledActionRefsInCurrentPhase.Contains(curAction.Identifiant))
                        useActionActive = false; 
                }

                // si combinable, on vérifie que le cul de pierre ou le remblai n'a pas été créé dans l'arbre
                if (useActionActive && IsDesactivatedByExcRemb())
                {
                    bool enableTest = false;
                    // The scan starts only once actD itself is reached in its phase, and counts
                    // only later phases; an excavation or backfill there on the origin's side
                    // excludes the candidate.
                    int curPhaseIndexOfAction = phasesAllTree.IndexOf(actD.ParentPhase);
                    for(int cpt = curPhaseIndexOfAction; cpt < phasesAllTree.Count; cpt++)
                    {
                        foreach(KReaAction act in phasesAllTree[cpt].Actions)
                        {
                            if (act == actD)
                                enableTest = true;
                            int tmpPhaseIndex = phasesAllTree.IndexOf(act.ParentPhase);
                            if (enableTest && tmpPhaseIndex > curPhaseIndexOfAction 
                                && (act is ActionExcavationEau || act is ActionRemblaiement))
                            {
                                EnumCoteParoi activatedSide = actD.ActionOriginelle?.CoteApplication ?? actD.CoteApplication;
                                if (act.CoteApplication == activatedSide)
                                {
                                    useActionActive = false;
                                    break;
                                }
                            }
                        }
                        if (!useActionActive)
                            break;
                    }
                }
                // Else : l'action sera utilisable
                if (useActionActive && actD.TypeActivation != EnumActiverDesactiver.Desactiver)
                {
                    actionsCandidate.Add(actD);
                }
            }
            return actionsCandidate;
        }

        /// <summary>
        /// Indique si l'action en cours pouvait désactiver plusieurs actions
        /// </summary>
        public virtual bool HasCurrentDoubleActivation
        {
            get { return false; }
        }
        /// <summary>
        /// Permet de savoir si il s'agit d'une fausse activation
        /// </summary>
        public virtual bool IsFakeActivation { get; set; }

        public string GetNameForExport<T>() where T : ActionDesactivable
        {
            if (string.IsNullOrEmpty(UserDefinedName))
            {
                // Exports the user name if one is set, else the "n°" number among activations in
                // the phasing.
                return string.Format("n°{0}", GetNumeroActionInPhasage(this.TypeAction));
            }
            else
            {
                return UserDefinedName;
            }
        }
        [XmlIgnore]
        public override int NumeroAction
        {
            get
            {
                // Only activations have their own number; modifiers and disablers show their
                // target's number, or 0 with no target.
                if (this.TypeActivation == EnumActiverDesactiver.Activer)
                {
                    // On renvoi directement le numéro d'action dans la phase au regard du type d'action
                    return GetNumeroActionInPhasage(this.TypeAction);
                }
                else
                {
                    if (ActionCible != null)
                        return this.ActionCible.NumeroAction;
                    else
                        return 0;

                }
            }
        }
        
        protected int GetNumeroActionInPhasage(EnumActions typeAction)
        {
            // Gestion des numéros d'action au niveau du phasage
            int retour = 1;

            
            // Numbers start at 1 and count the Activer actions of the type in branch-hierarchy
            // order, including those nested in multi-element actions.
            var allPhasesTree = ParentPhase.ParentPhasage.GetPhasesOrderedByBranchHierarchy();
            foreach (Phase ph in allPhasesTree)
            {
                foreach (KReaAction act in ph.Actions)
                {
                    if (act.TypeAction == typeAction && act is ActionDesactivable adt && adt.TypeActivation == EnumActiverDesactiver.Activer)
                    {
                        if (act.Identifiant == this.Identifiant)
                            return retour;
                        else
                            retour++;
                    }

                    IKReaActionMultiple multielementAction = act as IKReaActionMultiple;
                    if (multielementAction != null && multielementAction.TypeActions == typeAction)
                    {
                        var multiElementEnumeration = multielementAction.GetActions();
                        foreach (var dalleAction in multiElementEnumeration)
                        {
                            if (dalleAction.TypeAction == typeAction
                                && dalleAction is ActionDesactivable d
                                && d.TypeActivation == EnumActiverDesactiver.Activer)
                            {
                                if (dalleAction.Identifiant == this.Identifiant)
                                    return retour;
                                else
                                    retour++;
                            }
                        }
                    }
                }
            }
            // 0 means this action was not found among the activations.
            return 0;
        }

        /// <summary>
        /// Méthode récursive de recherche de l'action d'activation (appelée récursivement dans le cas d'actions désactivées en cascade)
        /// </summary>
        /// <returns></returns>
        public virtual KReaAction GetInitialAction()
        {
            return null;
            
        }
    }
}
