using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Actions.Actions3D;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Classe d'utilitaires pour les actions
    /// </summary>
    public static class ActionHelper
    {
        #region Methods

        /// <summary>
        /// Retourne la liste des actions existant dans cette phase par type de l'action
        /// </summary>
        /// <param name="phase">La phase ou est recherchée la liste</param>
        /// <param name="typeAction">Type de l'action</param>
        /// <param name="avantAction">Action qui permet de positionner la résolution. La liste contiendra toutes les actions trouvé avant cette action</param>
        /// <returns>La liste des actions existant dans cette phase par type de l'action</returns>
        public static List<KReaAction> GetListeDesActionsDuType(this Phase phase, EnumActions typeAction, KReaAction avantAction = null)
        {
            List<KReaAction> listeActions = new();
            foreach (KReaAction action in phase.Actions)
            {
                if (avantAction != null)
                {
                    //Pas encore trouvé l'action on peut ajouter l'action à la liste.
                    if (avantAction.Identifiant == action.Identifiant)
                        //on a trouvé donc on sort les action trouver peuvent être sauvegardées
                        break;
                }

                if (action is IKReaActionMultiple actionMultiple && actionMultiple.TypeActions == typeAction)
                {
                    //On ajoute toutes les actions de la phase
                    foreach (ActionDesactivable a in actionMultiple.GetActions())
                    {
                        listeActions.Add(a);
                    }
                }
                else
                {
                    if (action.TypeAction == typeAction)
                    {
                        listeActions.Add(action);
                    }
                }
            }

            return listeActions;
        }

        /// <summary>
        /// Retourne true ou false si l'action existe dans la phase
        /// </summary>
        /// <param name="phase">La phase dans laquelle la recherche est effectué</param>
        /// <param name="typeAction">Le type de l'action recherchée</param>
        /// <returns>true ou flase</returns>
        public static bool ExisteAction(this Phase phase, EnumActions typeAction)
        {
            foreach (KReaAction action in phase.Actions)
            {
                if (action.TypeAction == typeAction)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Retourne true ou false si l'action existe dans la phase
        /// </summary>
        /// <param name="phase">La phase dans laquelle la recherche est effectué</param>
        /// <param name="typeAction">Le type de l'action recherchée</param>
        /// <param name="coteParoi">Le cote de l'action recherché</param>
        /// <returns>true ou flase</returns>
        public static bool ExisteAction(this Phase phase, EnumActions typeAction, EnumCoteParoi coteParoi, KReaAction exceptAction = null)
        {
            foreach (KReaAction action in phase.Actions)
            {

                if (exceptAction != null && exceptAction.Identifiant == action.Identifiant)//L'Action est exclue de la recherche
                    continue;
                if (action.TypeAction == typeAction && action.CoteApplication == coteParoi)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Retourne l'action avant l'action passée en paramètre
        /// </summary>
        /// <param name="action">action courante</param>
        /// <returns>l'action précédante de l'action courante</returns>
        public static KReaAction GetActionBefore(this Phase phase, KReaAction action)
        {
            KReaAction actionPrec = null;
            foreach (KReaAction actionTemp in phase.Actions)
            {
                if (actionTemp.Identifiant == action.Identifiant)
                {
                    return actionPrec;
                }
                else
                {
                    actionPrec = actionTemp;
                }
            }
            return null;
        }

        public static ActionCoefficientMEL GetActionMEL(this Phase phase)
        {
            ActionCoefficientMEL action = null;
            if (phase.EcranConsole && phase.ExisteAction(EnumActions.CoefficientMEL))
            {
                List<KReaAction> listeMel = phase.GetListeDesActionsDuType(EnumActions.CoefficientMEL);
                action = (ActionCoefficientMEL)listeMel[0];
            }

            return action;
        }

        public static bool IsMelWithSsimResult(this Phase phase)
        {
            if (!phase.EcranConsole)
                return false;
            ActionCoefficientMEL action = phase.GetActionMEL();
            if (action == null)
                return false;
            return action.ShowSSIMResults;
        }

        public static ActionOptionKranz GetActionMISS(this Phase phase)
        {
            ActionOptionKranz action = null;
            if (!phase.EcranConsole && phase.ExisteAction(EnumActions.OptionsKranz))
            {
                List<KReaAction> listeMISS = phase.GetListeDesActionsDuType(EnumActions.OptionsKranz);
                action = (ActionOptionKranz)listeMISS[0];
            }

            return action;
        }

        /// <summary>
        /// Retourne l'action après l'action passée en paramètre
        /// </summary>
        /// <param name="action">action courante</param>
        /// <returns>l'action suivante de l'action courante</returns>
        public static KReaAction GetActionAfter(this Phase phase, KReaAction action)
        {
            bool tmp = false;
            foreach (KReaAction actionTemp in phase.Actions)
            {
                if (tmp)
                {
                    return actionTemp;
                }
                if (actionTemp.Identifiant == action.Identifiant)
                {
                    tmp = true;
                }
            }
            return null;
        }

        public static int GetActionIndexByGUID(this Phase phase, Guid guid)
        {
            int index = 0;
            foreach (KReaAction action in phase.Actions)
            {
                if (action.Identifiant == guid)
                {
                    return index;
                }

                index++;
            }
            return -1;
        }

        public static List<KReaAction> GetAllActionsOfType(this Phasage phasage, EnumActions typeAction, bool onlyActivation = false)
        {
            ActionDesactivable action;
            List<KReaAction> result = new();
            List<KReaAction> originalActionForAction = new();
            foreach (Phase phase in phasage.Phases)
            {
                foreach (KReaAction act in phase.Actions)
                {

                    if (act is IKReaActionMultiple actionMultiple && actionMultiple.TypeActions == typeAction)
                    {
                        //On ajoute toutes les actions de la phase
                        foreach (ActionDesactivable a in actionMultiple.GetActions())
                        {
                            result.Add(a);
                        }
                    }
                    else
                    {
                        if (act.TypeAction == typeAction)
                        {
                            if (act is not ActionDesactivable)
                            {
                                result.Add(act);
                            }
                            else
                            {
                                action = (ActionDesactivable)act;
                                if (action.TypeActivation == EnumActiverDesactiver.Activer)
                                {
                                    result.Add(action);
                                }
                                else if (!onlyActivation || (action.TypeActivation == EnumActiverDesactiver.Desactiver))
                                {
                                    originalActionForAction.Add(action.ActionOriginelle);
                                    if (action.TypeActivation == EnumActiverDesactiver.Modifier)
                                    {
                                        result.Add(action);
                                    }
                                }
                            }
                        }
                    }


                }
            }
            return result;
        }

        /// <summary>
        /// Retourne toutes les actions existant avant la phase passée en paramètre. On peut choisir d'inclure ou pas les actions de cette phase
        /// </summary>
        /// <param name="atPhase">itérateur de phase, niveau phasage, utile pour lister toutes les actions existantes</param>
        /// <param name="atPhaseIncluse">booléen permettant d'inclure les actions de l'itérateur de phasage</param>
        /// <param name="onlyActionsActives">booléen faisant désactiver les actions listées qui possède une ActionDesactivable</param>
        /// <param name="atCurrentAction">action limite pour la recherche des action avant son rang</param>
        /// <param name="onlyActivation">booléen faisant ne conserver que les actions à désactiver (</param>
        /// <param name="numeroEcran">Gestion des actions spécifiques à un écran donné</param>
        /// <returns>liste de toutes les actions, de l'action initiale, à iterateur de phase</returns>
        public static List<KReaAction> GetActionsFromInitialPhaseToPhase(EnumActions typeAction, Phase atPhase, bool atPhaseIncluse = true, bool withHasError = false, bool onlyActionsActives = true, KReaAction atCurrentAction = null, bool onlyActivation = false, int numeroEcran = 0)
        {
            ActionDesactivable action;
            List<KReaAction> result = new();
            List<KReaAction> originalActionForAction = new();

            foreach (Phase phase in atPhase.GetAllParentPhases(atPhaseIncluse))
            {
                foreach (KReaAction act in phase.GetListeDesActionsDuType(typeAction, atCurrentAction))
                {
                    if (atCurrentAction != null && act.Identifiant == atCurrentAction.Identifiant)
                        //on est arrivé à l'action limite on s'arrête.
                        break;

                    if (numeroEcran != TousLesEcrans && act is IChoiceScreen actChoice && actChoice.NumeroEcran != TousLesEcrans && actChoice.NumeroEcran != numeroEcran)
                        continue;

                    if (withHasError || !act.HasError)
                    {
                        if (act is not ActionDesactivable)
                        {
                            result.Add(act);
                        }
                        else
                        {
                            action = (ActionDesactivable)act;
                            if (action.TypeActivation == EnumActiverDesactiver.Activer)
                            {
                                result.Add(action);
                            }
                            else if (!onlyActivation || (action.TypeActivation == EnumActiverDesactiver.Desactiver))
                            {
                                originalActionForAction.Add(action.ActionCible);
                                if (action.TypeActivation == EnumActiverDesactiver.Modifier)
                                {
                                    result.Add(action);
                                }
                            }
                        }
                    }
                }
                if (phase.IndexInPhasageList == atPhase.IndexInPhasageList)//Car on remonte par la liste PreviousPhaseInSequence lors de l'appel du GetListeDesActionsDuType
                    break;
            }

            if (onlyActivation && !onlyActionsActives)
                return result;

            List<KReaAction> resultActionAction = new();
            foreach (KReaAction action2 in result)
            {
                if (onlyActionsActives)
                {
                    if (!originalActionForAction.Contains(action2))
                        resultActionAction.Add(action2);
                }
                else
                {
                    resultActionAction.Add(action2);
                }
            }

            return resultActionAction;
        }

        /// <summary>
        /// Retourne la liste des action existante et actives à une phase donnée.
        /// </summary>
        /// <param name="typeAction"></param>
        /// <param name="atPhase"></param>
        /// <returns></returns>
        public static List<KReaAction> GetActionsActivesAtPhase(EnumActions typeAction, Phase atPhase, bool phaseIncluse = false, KReaAction? atCurrentAction = null)
        {
            List<KReaAction> listeActions = GetActionsFromInitialPhaseToPhase(typeAction, atPhase, phaseIncluse, true, true, atCurrentAction: atCurrentAction);
            return listeActions;
        }

        /// <summary>
        /// Retourne les paramètres de génie civil si la creation de la paroi doit être avec talus, la creation d'un talus avant un excavation est paramétrable
        /// </summary>
        /// <param name="atPhase">La phase où est recherchée la dernière action</param>
        /// <param name="duCote">Action côté gauche ou côté droit</param>
        /// <returns>Les paramètres de la dernières actions de creation de la paroi ou de l'excavation</returns>
        public static OptionTalusRisberme? GetDerniereOptionTalusRisberme(Phase atPhase, EnumCoteParoi duCote)
        {
            ActionRemblaiement actionConstr = (ActionRemblaiement)GetDerniereAction(EnumActions.Remblaiement, duCote, atPhase);
            ActionExcavationEau actionExca = (ActionExcavationEau)GetDerniereAction(EnumActions.ExcavationEau, duCote, atPhase);

            OptionTalusRisberme? option = null;

            if (actionExca is not null)
            {
                option = actionConstr is not null ? actionConstr.ParentPhase.IndexInOrderedPhaseList > actionExca.ParentPhase.IndexInOrderedPhaseList ? actionConstr.OptionTalusRisberme : actionExca.OptionTalusRisberme : actionExca.OptionTalusRisberme;
            }
            else if (actionConstr is not null)
            {
                option = actionConstr.OptionTalusRisberme;
            }

            return option;
        }

        /// <summary>
        /// Retourne la dernière action du même type déjà existant dans les phases du phasage
        /// </summary>
        /// <param name="typeAction">Type de l'action recherché</param>
        /// <param name="coteParoi">le coté sur lequel doit se produire l'action</param>
        /// <param name="atPhase">La phase à partir de laquelle doit se faire la recherche (en remontant vers la phase 1</param>
        /// <param name="actionCourante">action courante pour finir la recherche</param>
        /// <returns>action trouvée ou null</returns>
        public static KReaAction? GetDerniereAction(EnumActions typeAction, EnumCoteParoi coteParoi, Phase atPhase, KReaAction? actionCourante = null)
        {
            bool found = false;
            bool currentFound = false;
            KReaAction? actionAVoir = null;
            KReaAction? actionTmp = null;
            Phase? tmpPhase = atPhase;
            while (found == false && tmpPhase != null)
            {
                for (int i = tmpPhase.Actions.Count - 1; i >= 0; i--)
                {
                    actionTmp = tmpPhase.Actions[i];
                    if (actionTmp.TypeAction == typeAction)
                    {
                        if ((actionTmp.CoteApplication == coteParoi || actionTmp.CoteApplication == EnumCoteParoi.GaucheEtDroite || coteParoi == EnumCoteParoi.GaucheEtDroite))
                        {
                            if (actionCourante != null)
                            {
                                if (actionTmp.Identifiant == actionCourante.Identifiant)
                                {
                                    //On cherche à savoir quelle était l'action avant l'action en cours...
                                    actionAVoir = null;
                                    found = false;
                                    currentFound = true;
                                }
                                else if (!found)
                                {
                                    actionAVoir = actionTmp;
                                    found = true;
                                }
                            }
                            else
                            {
                                actionAVoir = actionTmp;
                                found = true;
                                break;
                            }
                        }
                    }
                }
                tmpPhase = tmpPhase.PreviousPhase;
                currentFound = false;
            }
            return actionAVoir;
        }

        /// <summary>
        /// Verifie si l'action passée en paramètre est désactivée ou modifiée par d'autre action.
        /// </summary>
        /// <param name="phasage">Niveau de recherche</param>
        /// <param name="action">Action à vérifier</param>
        /// <returns>true | false</returns>
        public static bool CheckIfActionIsDesactiveOrModify(this Phasage phasage, KReaAction action)
        {
            //Ne peux être vrai, car c'est pas une action desactivable
            if (action is not ActionDesactivable)
                return false;

            //L'ation est une action désactivable mais la recherche s'effectue sur les actions du Phasage
            ActionDesactivable? actionDesactivable = null;

            //foreach phase
            foreach (Phase phase in phasage.Phases)
            {
                //foreach action
                foreach (KReaAction phaseAction in phase.Actions)
                {
                    if (phaseAction is ActionDesactivable)
                    {
                        actionDesactivable = phaseAction as ActionDesactivable;

                        if (actionDesactivable.ActionCible != null && actionDesactivable.ActionCible.Identifiant == action.Identifiant)
                        {
                            //on sort le booleen sur true
                            return true;
                        }
                    }
                }
            }

            //aucune action ne la désactive, on sort
            return false;
        }

        public static List<KReaAction> GetAllActionsOfTypeAtPhase(EnumActions typeAction, Phase atPhase, bool onlyActivation = false)
        {
            List<KReaAction> listeActions = GetActionsFromInitialPhaseToPhase(typeAction, atPhase, true, true, false, onlyActivation: onlyActivation);
            return listeActions;
        }

        /// <summary>
        /// Supprime toutes les actions du type passé en paramètre.
        /// </summary>
        /// <param name="phasage">Le phasage sur lequel est fait la recherche des actions à supprimer</param>
        /// <param name="typeAction">le type d'action à supprimer</param>
        public static void DeleteAllActionsOfType(this Phasage phasage, EnumActions typeAction)
        {
            KReaAction action = null;
            for (int i = 0; i < phasage.Phases.Count; i++)
            {
                for (int j = phasage.Phases[i].Actions.Count - 1; j >= 0; j--)
                {
                    action = phasage.Phases[i].Actions[j];
                    if (action.TypeAction == typeAction)
                    {
                        phasage.Phases[i].Actions.Remove(action);
                    }
                }
            }
        }

        public static KReaAction GetActionInPhasageByGUID(this Phasage phasage, Guid identifiant)
        {
            if (identifiant == Guid.Empty)
                return null;

            foreach (Phase phase in phasage.Phases)
            {
                foreach (KReaAction action in phase.Actions)
                {
                    if (action != null && action.Identifiant == identifiant)
                    {
                        return action;
                    }

                    if (action is IKReaActionMultiple actionMultiple)
                    {
                        ActionDesactivable actionDesactivable = actionMultiple.GetActions().FirstOrDefault(a => a != null && a.Identifiant == identifiant);
                        if (actionDesactivable != null)
                        {
                            return actionDesactivable;
                        }
                    }
                }
            }

            return null;
        }

        public static Phase GetPhaseInPhasageByGUID(this Phasage phasage, Guid identifiant)
        {
            foreach (Phase phase in phasage.Phases)
            {
                if (phase.Identifiant == identifiant)
                {
                    return phase;
                }
            }

            return null;
        }

        public static List<WallStructure> GetStructureWalls(KReaAction action)
        {
            return Structure3DHelper.GetStructureWalls(GetStructure3D(action));
        }
        #endregion Methods

        //UTILITE
        public static Structure3D GetStructure3D(KReaAction action)
        {
            return action.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D;
        }
    }
}
