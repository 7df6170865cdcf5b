/*
 * Holds one point of an imposed pressure profile: a level plus the three values
 * PousseeLimiteImposee, ButeeLimiteImposee and PressionReposImposee. CheckIntegrity validates the
 * level against the project and against IsCoteOnEcran for the parent action's phase. It then
 * checks only the pressures the parent action marks as imposed. GetData selects one pressure by
 * enum, ComparePointsByCote orders points by level then by Numero, and Transpose moves the level
 * only.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;



namespace KReaBusinessLibraryV6.Actions
{
    public class PointPressionsImposees : ITransposable, IPointPressionsImposees
    {
        /// <summary>
        /// Selector for GetData; each member maps to exactly one of the three pressure properties.
        /// </summary>
        public enum EnumDataPBImposee
        {
            PressionRepos,
            ButeeLimite,
            PousseeLimite
        }

        public int Numero { get; set; }
        public Data Niveau { get; set; }
        public Data PousseeLimiteImposee { get; set; }
        public Data PressionReposImposee { get; set; }
        public Data ButeeLimiteImposee { get; set; }

        /// <summary>
        /// All three pressures start at zero; the level is not given a value here.
        /// </summary>
        public PointPressionsImposees()
        {
            InitDataMembers();
            ButeeLimiteImposee.Value = 0.0;
            PousseeLimiteImposee.Value = 0.0;
            PressionReposImposee.Value = 0.0;
        }

        /// <summary>
        /// -1.0 acts as "not given", and that pressure keeps what InitDataMembers set, so a real
        /// value of -1.0 cannot be passed in this way. Example: (5.0, 20.0) sets the level to 5 and
        /// PousseeLimiteImposee to 20 and leaves the other two pressures as initialized.
        /// </summary>
        public PointPressionsImposees(double niveau, double pousseeLimiteImposee = -1.0, double buteeLimiteImposee = -1.0, double pressionReposImposee = -1.0)
        {
            InitDataMembers();
            Niveau.Value = niveau;
            if (pousseeLimiteImposee != -1.0)
            {
                PousseeLimiteImposee.Value = pousseeLimiteImposee;
            }
            if (buteeLimiteImposee != -1.0)
            {
                ButeeLimiteImposee.Value = buteeLimiteImposee;
            }
            if (pressionReposImposee != -1.0)
            {
                PressionReposImposee.Value = pressionReposImposee;
            }
        }

        /// <summary>
        /// Replaces each member with the result of GetInitializedData for its symbol and type; the
        /// flag is true for the three pressures and false for the level.
        /// </summary>
        private void InitDataMembers()
        {
            Niveau = DataHelper.GetInitializedData(Niveau, "z(pt)", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.DistanceCote, false);
            ButeeLimiteImposee = DataHelper.GetInitializedData(ButeeLimiteImposee, "pb(pt)", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.Pression, true);
            PousseeLimiteImposee = DataHelper.GetInitializedData(PousseeLimiteImposee, "pa(pt)", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.Pression, true);
            PressionReposImposee = DataHelper.GetInitializedData(PressionReposImposee, "p0(pt)", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.Pression, true);
        }

        public void Transpose(double refValue)
        {
            Niveau.Transpose(refValue);
        }

        /// <summary>
        /// CheckIntegrity re-runs InitDataMembers first. Here, unlike in the hydraulic point, the
        /// parsed level is copied back before the project and IsCoteOnEcran checks. A level that
        /// fails those checks therefore still replaces the member.
        /// </summary>
        public bool CheckIntegrity(ActionPousseeButeeImposee parentAction)
        {
            bool retour = true;

            InitDataMembers();
            Niveau.ErrorMessages.Clear();
            Data localNiveau = DataHelper.CheckDataFormat(Niveau);

            if (!localNiveau.IsNullOrVoid())
            {
                Niveau.CopyFrom(localNiveau);
                if (!parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.CheckNiveau(localNiveau, out string key))
                {
                    parentAction.AddError(Niveau, key);
                    retour = false;
                }
                else if (!parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(localNiveau, parentAction.ParentPhase.IndexInOrderedPhaseList, includingTopCote: true))
                {
                    parentAction.AddError(Niveau, "PousseeButeeImposeePanel.zHorsEcran");
                    retour = false;
                }
            }
            else
            {
                Niveau.InputString = null;
                retour = false;
                parentAction.AddError(Niveau, "CommonErrors.ErreurChampObligatoire");
            }

            // The checks are chained with &&, so they stop at the first failure. Once the level or
            // a pressure fails, later pressures are not checked and get no error. A pressure that
            // is not imposed passes without being checked.
            retour = retour && (!parentAction.IsPousseeLimiteImposee || CheckPression(PousseeLimiteImposee, parentAction));
            retour = retour && (!parentAction.IsButeeLimiteImposee || CheckPression(ButeeLimiteImposee, parentAction));
            retour = retour && (!parentAction.IsPressionsReposImposees || CheckPression(PressionReposImposee, parentAction));

            return retour;
        }

        /// <summary>
        /// Renvoie un convertibleData parmi les trois types supportés par l'action
        /// </summary>
        /// <param name="dataToGet"></param>
        /// <returns></returns>
        public Data GetData(EnumDataPBImposee dataToGet)
        {
            // Returns the member itself, so changes made through the result change this point; an
            // enum value outside the three cases gives null.
            switch (dataToGet)
            {
                case EnumDataPBImposee.PressionRepos:
                    return PressionReposImposee;
                case EnumDataPBImposee.ButeeLimite:
                    return ButeeLimiteImposee;
                case EnumDataPBImposee.PousseeLimite:
                    return PousseeLimiteImposee;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same ordering as the hydraulic points, except that equal levels are split by Numero so
        /// the sort is stable on duplicates. Two points with the same level and the same number are
        /// equal.
        /// </summary>
        public static int ComparePointsByCote(Project project, PointPressionsImposees point1, PointPressionsImposees point2)
        {
            //Les deux sont null
            if (point1 == null && point2 == null)
            {
                return 0;
            }

            //L'un ou l'autre est null, l'un au moins défini
            if (point1 == null || point2 == null)
            {
                if (point1 != null)
                {
                    return -1;
                }
                return 1;
            }

            //Si les deux ne sont pas null
            if (point1.Niveau.IsNullOrVoid() && point2.Niveau.IsNullOrVoid())//Les deux point sont null
            {
                return 0;
            }
            else if (point1.Niveau.IsNullOrVoid() || point2.Niveau.IsNullOrVoid())//l'un des deux est null
            {
                if (!point1.Niveau.IsNullOrVoid())
                {
                    return -1;
                }
                return 1;
            }
            else //les deux points sont définis
            {
                // Equal levels are detected with IsSameValue, and ties are broken by Numero, lower
                // first. Example: two points at level 3 numbered 2 and 5 give -1, so number 2
                // sorts first.
                if (point1.Niveau.IsSameValue(point2.Niveau))
                {
                    if (point1.Numero == point2.Numero)
                    {
                        return 0;
                    }
                    if(point1.Numero > point2.Numero)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    // Different levels give -1 when point1 is not below point2 and 1 otherwise.
                    // Higher points sort first, and this branch never returns 0.
                    if (!SoilHelper.Point1EstEnDessousDePoint2(point1.Niveau, point2.Niveau, project.ProjectOptions.TypeProjetCotesProfondeurs))
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }

        /// <summary>
        /// Requires only a non-empty parsed value; no range is checked here. A valid value replaces
        /// the member through CopyFrom. Otherwise the input is cleared and the parent action gets
        /// the mandatory-field error.
        /// </summary>
        private bool CheckPression(Data dataToCheck, KReaAction parentAction)
        {
            bool retour = true;
            Data processedZValue = DataHelper.CheckDataFormat(dataToCheck);
            if (!processedZValue.IsNullOrVoid())
            {
                dataToCheck?.CopyFrom(processedZValue);
            }
            else
            {
                dataToCheck.InputString = null;
                parentAction.AddError(dataToCheck, "CommonErrors.ErreurChampObligatoire");
                retour = false;
            }
            return retour;
        }
    }
}
