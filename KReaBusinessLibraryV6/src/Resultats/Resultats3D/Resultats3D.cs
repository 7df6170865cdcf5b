/*
 * Holds one phase's 3D results. These are min/max envelopes of displacement, forces and moments as
 * ResultDataStruct, a convergence status, and one list per kind of element result.
 * Resultat3DHelpers reads TirantsForces and LiaisonsEfforts by position, so the order of entries
 * in those two lists carries meaning.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Resultats.Services;
using MessagePack;
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    public class Resultats3D
    {
        /// <summary>
        /// Only plate and beam displacements count: a result holding just forces, springs or anchor
        /// data reports no data. A null list compares as false here.
        /// </summary>
        public bool HasData => DeplacementsPlaques?.Count > 0 || DeplacementsPoutres?.Count > 0;

        public ResultDataStruct UMin { get; set; }

        public ResultDataStruct UMax { get; set; }
        public ResultDataStruct DUMin { get; set; }
        public ResultDataStruct DUMax { get; set; }

        public ResultDataStruct NxxMin { get; set; }

        public ResultDataStruct NxxMax { get; set; }

        public ResultDataStruct NyyMin { get; set; }

        public ResultDataStruct NyyMax { get; set; }

        public ResultDataStruct SxMin { get; set; }

        public ResultDataStruct SxMax { get; set; }

        public ResultDataStruct SyMin { get; set; }

        public ResultDataStruct SyMax { get; set; }

        public ResultDataStruct MxxMin { get; set; }

        public ResultDataStruct MxxMax { get; set; }

        public ResultDataStruct MyyMin { get; set; }

        public ResultDataStruct MyyMax { get; set; }

        public ResultDataStruct MxyMin { get; set; }

        public ResultDataStruct MxyMax { get; set; }

        public ConvergenceStatut ConvergenceStatut { get; set; }

        /// <summary>
        /// The displacement lists start empty and can be replaced only from inside this class; the
        /// other lists are get-only and are filled in place.
        /// </summary>
        public List<DeplacementsNoeudPlaque> DeplacementsPlaques { get; private set; } = new List<DeplacementsNoeudPlaque>();

        public List<DeplacementsNoeudPoutre> DeplacementsPoutres { get; private set; } = new List<DeplacementsNoeudPoutre>();

        public List<EffortsPointPlaque> EffortsPlaques { get; } = new List<EffortsPointPlaque>();

        public List<EffortsSectionPoutre> EffortsPoutres { get; } = new List<EffortsSectionPoutre>();

        public List<EtatRessortSolPlaque> EtatsRessorts { get; } = new List<EtatRessortSolPlaque>();

        /// <summary>
        /// Entry i is read as the force of the anchor whose kernel reference is i + 1.
        /// </summary>
        public List<TirantsForce>TirantsForces { get; } = new List<TirantsForce>();

        /// <summary>
        /// Indexed the same way as TirantsForces: entry i belongs to kernel reference i + 1, and
        /// its ForceX is the value shown in the anchor table.
        /// </summary>
        public List<LiaisonEffort> LiaisonsEfforts { get; } = new List<LiaisonEffort>();

        public List<RessortsPression> RessortsPressions { get; } = new List<RessortsPression>();

        public Dictionary<Coordinates, double> EcransButee { get; } = new Dictionary<Coordinates, double>();
    }
}
