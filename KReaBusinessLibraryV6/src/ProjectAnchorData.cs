/*
 * Collects a project's anchoring-type actions into seven typed lists and counts them, all at
 * construction. The constructor calls GenereListesActions, which asks GenereListeAction for each
 * action type in turn and adds each list's size to AncragesCount. For double-screen projects the
 * second screen's phasage is merged in for every type except AncrageLiaison and Dalle, which come
 * from the first screen only.
 */
using System.Collections.Generic;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.DonneesInitiales;

namespace KReaBusinessLibraryV6
{
    public class ProjectAnchorData
    {
        public List<KReaAction> ListeTirant { get; set; }
        public List<KReaAction> ListeButon { get; set; }
        public List<KReaAction> ListeLiaison { get; set; }
        public List<KReaAction> ListeEncastrement { get; set; }
        public List<KReaAction> ListeAppuiSurfacique { get; set; }
        public List<KReaAction> ListeLierne { get; set; }
        public List<KReaAction> ListeDalle { get; set; }

        public ProjectAnchorData(Project project)
        {
            GenereListesActions(project);
        }

        /// <summary>
        /// Sum of the seven list sizes taken at construction; replacing a list through its public
        /// setter afterwards does not change it.
        /// </summary>
        public int AncragesCount { get; private set; }
        
        private void GenereListesActions(Project project)
        {
            AncragesCount = 0;

            ListeTirant = GenereListeAction(project, EnumActions.Tirant);
            AncragesCount += ListeTirant.Count;
            ListeButon = GenereListeAction(project, EnumActions.Buton);
            AncragesCount += ListeButon.Count;
            ListeLiaison = GenereListeAction(project, EnumActions.AncrageLiaison);
            AncragesCount += ListeLiaison.Count;
            ListeEncastrement = GenereListeAction(project, EnumActions.Encastrement);
            AncragesCount += ListeEncastrement.Count;
            ListeAppuiSurfacique = GenereListeAction(project, EnumActions.AppuiSurfacique);
            AncragesCount += ListeAppuiSurfacique.Count;
            ListeLierne = GenereListeAction(project, EnumActions.Lierne);
            AncragesCount += ListeLierne.Count;
            ListeDalle = GenereListeAction(project, EnumActions.Dalle);
            AncragesCount += ListeDalle.Count; 
        }
        /// <summary>
        /// Example: a double-screen project with 2 Tirant actions on screen 1 and 3 on screen 2
        /// yields 5 Tirant actions, screen 1's listed first, while AncrageLiaison keeps screen 1's
        /// count only.
        /// </summary>
        private static List<KReaAction> GenereListeAction(Project project, EnumActions typeAction)
        {
            List<KReaAction> actions = ActionHelper.GetAllActionsOfType(project.DonneesProjet1.Phasage, typeAction, true);

            if (project.ProjectOptions.TypeProjet == EnumTypeProjet.DoubleEcran
                && typeAction != EnumActions.AncrageLiaison
                && typeAction != EnumActions.Dalle)
            {
                actions.AddRange(ActionHelper.GetAllActionsOfType(project.DonneesProjet2.Phasage, typeAction, true));
            }

            return actions;
        }
    }
}
