/*
 * Holds one point of a hydraulic profile: a level, a hydraulic potential and a water pressure.
 * CheckIntegrity is called with the owning ActionHydraulique and reads the project's gradient mode
 * to decide whether the potential or the pressure is the input. It resets the other field and
 * reports each problem through the parent action's AddError, naming the faulty Data.
 * GetPressionFromProjectOption turns a checked point into a pressure in either mode,
 * ComparePointsByCote orders points by level for sorting, and IsIdenticalTo compares two points on
 * the fields the mode uses.
 */
using System;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using EnumModeGradient = KReaBusinessLibraryV6.Actions.Obsoletes.ActionGradientHydraulique.EnumModeGradient;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Transposable because a change of reference must shift the two elevations it carries, the
    /// level and the potential.
    /// </summary>
    public class PointHydraulique : ITransposable
    {
        /// <summary>
        /// Distinguishes points of one profile; IsIdenticalTo treats points with different numbers
        /// as different even at the same level.
        /// </summary>
        public int Numero { get; set; }
        public Data Niveau { get; set; }
        public Data PotentielHydraulique { get; set; }
        public Data PressionHydraulique { get; set; }

        /// <summary>
        /// A new point starts with zero pressure and zero potential; the level is not given a value
        /// here.
        /// </summary>
        public PointHydraulique()
        {
            InitDataMembers();
            PressionHydraulique.Value = 0.0;
            PotentielHydraulique.Value = 0.0;
        }

        /// <summary>
        /// Passes only the Value of each source Data to the double overload; the point's members
        /// still come from InitDataMembers.
        /// </summary>
        internal PointHydraulique(Data niveau, Data potentielHydraulique, Data pressionHydraulique) : this(niveau.Value, potentielHydraulique.Value, pressionHydraulique.Value)
        {
        }

        internal PointHydraulique(double niveau, double potentielHydraulique, double pressionHydraulique)
        {
            InitDataMembers();
            Niveau.Value = niveau;
            PressionHydraulique.Value = pressionHydraulique;
            PotentielHydraulique.Value = potentielHydraulique;
        }

        /// <summary>
        /// Replaces each member with what DataHelper.GetInitializedData returns for it, given its
        /// symbol, data type and a flag that is true only for the pressure. CheckIntegrity calls it
        /// again before validating, so the checks always work on the members this helper returns.
        /// </summary>
        private void InitDataMembers()
        {
            Niveau = DataHelper.GetInitializedData(Niveau, "z(pt)", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.DistanceCote, false);
            PotentielHydraulique = DataHelper.GetInitializedData(PotentielHydraulique, "zw(pt)", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.DistanceCote, false);
            PressionHydraulique = DataHelper.GetInitializedData(PressionHydraulique, "uw(pt)", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.Pression, true);
        }

        /// <summary>
        /// The pressure is not an elevation, so it is left unchanged.
        /// </summary>
        public void Transpose(double refValue)
        {
            Niveau.Transpose(refValue);
            PotentielHydraulique.Transpose(refValue);
        }

        /// <summary>
        /// Returns false if any check failed. There is no early return, so every field is checked
        /// and all errors are reported in one pass.
        /// </summary>
        public bool CheckIntegrity(ActionHydraulique parentAction)
        {
            bool retour = true;

            InitDataMembers();
            Niveau.ErrorMessages.Clear();
            PotentielHydraulique?.ErrorMessages.Clear();
            PressionHydraulique?.ErrorMessages.Clear();
            // CheckDataFormat returns a parsed Data; a member is overwritten through CopyFrom only
            // once its parsed value passes every check.
            Data localNiveau = DataHelper.CheckDataFormat(Niveau);

            // In Potentiels mode the potential is the input and the pressure is reset with
            // CopyFrom(null); in the other mode the reverse happens.
            if (parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.ModeDeDefinitionGradient == EnumModeGradient.Potentiels)
            {
                PressionHydraulique?.CopyFrom(null);
                Data localPotentiel = DataHelper.CheckDataFormat(PotentielHydraulique);
                
                if (!localPotentiel.IsNullOrVoid())
                {
                    // The potential is rejected when it lies below the level. The comparison takes
                    // the project's cote/depth setting, so "below" follows the project's axis. If
                    // the level itself is invalid, this test is skipped and the potential is
                    // accepted.
                    if(!localNiveau.IsNullOrVoid() && SoilHelper.Point1EstEnDessousDePoint2(localPotentiel, localNiveau, parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjetCotesProfondeurs))
                    {
                        //Le niveau du potentiel doit être plus haut que le niveau du terrain
                        parentAction.AddError(PotentielHydraulique, "HydrauliquePanel.PotentielInfNiveau");
                        // Clearing the input string empties the rejected field in the form while
                        // the error stays on the parent action.
                        PotentielHydraulique.InputString = null;
                        retour = false;
                    }
                    else
                    {
                        PotentielHydraulique.CopyFrom(localPotentiel);
                    }
                }
                else
                {
                    PotentielHydraulique.InputString = null;
                    parentAction.AddError(PotentielHydraulique, "CommonErrors.ErreurChampObligatoire");
                    retour = false;
                }
            }
            else
            {
                PotentielHydraulique?.CopyFrom(null);
                Data localPression = DataHelper.CheckDataFormat(PressionHydraulique);
                if (!localPression.IsNullOrVoid())
                {
                    // Zero is accepted; only a strictly negative pressure fails.
                    if(localPression.Value < 0.0)
                    {
                        parentAction.AddError(PressionHydraulique, "HydrauliquePanel.PotentielInfZero");
                        PressionHydraulique.InputString = null;
                        retour = false;
                    }
                    else
                    {
                        PressionHydraulique.CopyFrom(localPression);
                    }
                }
                else
                {
                    PressionHydraulique.InputString = null;
                    parentAction.AddError(PressionHydraulique, "CommonErrors.ErreurChampObligatoire");
                    retour = false;
                }
            }

            // The level is checked last, after the mode-dependent field. It goes first through the
            // project's CheckNiveau, which supplies its own error key, then through IsCoteOnEcran
            // for this phase's index, with the top cote counted as inside.
            if (!localNiveau.IsNullOrVoid())
            {
                if (!parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.CheckNiveau(localNiveau, out string key))
                {
                    parentAction.AddError(Niveau, key);
                    retour = false;
                }
                else if(!parentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.IsCoteOnEcran(localNiveau, parentAction.ParentPhase.IndexInOrderedPhaseList, includingTopCote: true))
                {
                    parentAction.AddError(Niveau, "HydrauliquePanel.XHorsEcran");
                    retour = false;
                }
                else
                {
                    // Only a level that passes both checks replaces the member; a rejected level
                    // keeps its input alongside the error.
                    Niveau.CopyFrom(localNiveau);
                }
            }
            else
            {
                Niveau.InputString = null;
                retour = false;
                parentAction.AddError(Niveau, "CommonErrors.ErreurChampObligatoire");
            }

            return retour;
        }


        /// <summary>
        /// Renvoie la pression en KPa calculée à partir du gradient de pression défini par ce point
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public Data GetPressionFromProjectOption(Project project)
        {
            // In Potentiels mode the pressure is derived from the head as |z - zw| times the
            // project's unit weight of water. It stays 0 when the potential is not above the
            // level. Example: z = 10 and zw = 12, with zw above z and a unit weight of 10, gives
            // |10 - 12| × 10 = 20.
            if(project.ProjectOptions.ModeDeDefinitionGradient == EnumModeGradient.Potentiels)
            {
                Data retour = new Data("uw(pt)", 0.0, KReaBusinessLibraryV6.ConvertibleData.EnumDataType.Pression, true);
                if(SoilHelper.Point1EstAuDessusDePoint2(PotentielHydraulique, Niveau, project.ProjectOptions.TypeProjetCotesProfondeurs))
                {
                    //H1 = z - zw; //z = côte d'application des poussées; D1 = prof
                    //H1 * gamma(eau);
                    retour.Value = Math.Abs(Niveau.Value - PotentielHydraulique.Value) * project.ProjectOptions.PoidsVolumiqueEau.Value;//la position du zw (haut ou bas) ne doit pas changer le signe. 
                }
                return retour;
            }
            else
            {
                // Pressure mode returns a new Data object built from the stored pressure, so the
                // caller does not hold the point's own member.
                return new Data(PressionHydraulique);
            }
        }

        /// <summary>
        /// Sort comparer. Non-null points come before null ones, and points with a level come
        /// before those without. For two defined levels it returns 1 when point1 is below point2
        /// and -1 when point2 is below point1, so an ascending sort puts higher points first.
        /// </summary>
        public static int ComparePointsByCote(Project project, PointHydraulique point1, PointHydraulique point2)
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
                // Levels equal under Data's == operator give 0. A pair where neither level is
                // below the other also ends in 0, in the branch below.
                if (point1.Niveau == point2.Niveau)
                {
                    return 0;
                }
                else
                {
                    if (!SoilHelper.Point1EstEnDessousDePoint2(point1.Niveau, point2.Niveau, project.ProjectOptions.TypeProjetCotesProfondeurs))
                    {
                        return SoilHelper.Point1EstEnDessousDePoint2(point2.Niveau, point1.Niveau, project.ProjectOptions.TypeProjetCotesProfondeurs) ? -1 : 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }

        /// <summary>
        /// Compare seulement les milieux, pas le point hydrostatique
        /// </summary>
        /// <param name="pointsHydraulique"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool IsIdenticalTo(PointHydraulique pointsHydraulique, EnumModeGradient mode)
        {
            // Number and level must match with exact double equality. After that only the field
            // the mode uses as input is compared, so a difference in the other field is ignored.
            if (Numero != pointsHydraulique.Numero)
            {
                return false;
            }
            if (Niveau.Value != pointsHydraulique.Niveau.Value)
            {
                return false;
            }
            if (mode == EnumModeGradient.Pressions && PressionHydraulique.Value != pointsHydraulique.PressionHydraulique.Value)
            {
                return false;
            }
            if (mode == EnumModeGradient.Potentiels && PotentielHydraulique.Value != pointsHydraulique.PotentielHydraulique.Value)
            {
                return false;
            }
            return true;
        }

    }
}
