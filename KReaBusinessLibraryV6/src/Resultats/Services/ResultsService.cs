/*
 * Groups a phase's 3D plate results by screen and position, then serves per-point lookups.
 * ComputeResultats fills per-phase dictionaries of displacements, forces and spring pressions
 * keyed by ResultatKey, then builds, for each screen, the points that have both a displacement and
 * a force, ordered along their wall. A phase is grouped at most once until ClearResults resets
 * every cache. Three of the four getters dereference the caches without a null check, so
 * ComputeResultats must have run first.
 */
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Resultats.Resultats3D;

namespace KReaBusinessLibraryV6.Resultats.Services
{
    public class ResultsService
    {
        /// <summary>
        /// Per phase and per screen number, the points present in both displacement and force
        /// results, ordered by CompareTo, which looks only at Distance.
        /// </summary>
        private Dictionary<int, Dictionary<int, SortedSet<CoordinatesKey>>> _screenCoordinates;
        private Dictionary<int, Dictionary<ResultatKey, List<DeplacementsNoeudPlaque>>> _deplacementPlaques;
        private Dictionary<int, Dictionary<ResultatKey, List<EffortsPointPlaque>>> _effortsPoints;
        private Dictionary<int, Dictionary<ResultatKey, List<RessortsPression>>> _ressortPressions;
        /// <summary>
        /// Phases already grouped; ComputeResultats skips them so repeated calls do not append the
        /// same records twice.
        /// </summary>
        private readonly HashSet<int> _phasesComputed = new HashSet<int>();
        /// <summary>
        /// Walls by Number, built once from the first structure passed in and reused for every
        /// later phase until ClearResults.
        /// </summary>
        private Dictionary<int, WallStructure> _wallsStructure;

        /// <summary>
        /// Nulling the caches makes the next ComputeResultats rebuild them, including the wall
        /// lookup from its structure argument.
        /// </summary>
        public void ClearResults()
        {
            _screenCoordinates = null;
            _deplacementPlaques = null;
            _effortsPoints = null;
            _ressortPressions = null;
            _wallsStructure = null;
            _phasesComputed.Clear();
        }

        /// <summary>
        /// Creates each outer dictionary on first use and an empty inner dictionary for the phase;
        /// a second call for a known phase changes nothing.
        /// </summary>
        private void InitDictionaries(int phaseId)
        {
            if (_screenCoordinates == null)
            {
                _screenCoordinates = new Dictionary<int, Dictionary<int, SortedSet<CoordinatesKey>>>();
            }

            if (!_screenCoordinates.ContainsKey(phaseId))
            {
                _screenCoordinates.Add(phaseId, new Dictionary<int, SortedSet<CoordinatesKey>>());
            }

            if (_deplacementPlaques == null)
            {
                _deplacementPlaques = new Dictionary<int, Dictionary<ResultatKey, List<DeplacementsNoeudPlaque>>>();
            }

            if (!_deplacementPlaques.ContainsKey(phaseId))
            {
                _deplacementPlaques.Add(phaseId, new Dictionary<ResultatKey, List<DeplacementsNoeudPlaque>>());
            }

            if (_effortsPoints == null)
            {
                _effortsPoints = new Dictionary<int, Dictionary<ResultatKey, List<EffortsPointPlaque>>>();
            }

            if (!_effortsPoints.ContainsKey(phaseId))
            {
                _effortsPoints.Add(phaseId, new Dictionary<ResultatKey, List<EffortsPointPlaque>>());
            }

            if (_ressortPressions == null)
            {
                _ressortPressions = new Dictionary<int, Dictionary<ResultatKey, List<RessortsPression>>>();
            }

            if (!_ressortPressions.ContainsKey(phaseId))
            {
                _ressortPressions.Add(phaseId, new Dictionary<ResultatKey, List<RessortsPression>>());
            }
        }

        public void ComputeResultats(Resultats3D.Resultats3D resultats3D, Structure3D structure, int phaseId)
        {
            // A null result set leaves the phase unmarked, so a later call with data for that
            // phase is still processed.
            if (resultats3D == null) return;

            if (_phasesComputed.Contains(phaseId)) return;

            InitDictionaries(phaseId);

            // Records sharing a screen and exact chart X, Y end up in one list, in input order.
            var deplacements = _deplacementPlaques[phaseId];
            for (var i = 0; i < resultats3D.DeplacementsPlaques.Count; i++)
            {
                var deplacement = resultats3D.DeplacementsPlaques[i];
                var key = new ResultatKey(deplacement.Ecran, deplacement.X.ValueForChartControl, deplacement.Y.ValueForChartControl);
                if (!deplacements.ContainsKey(key))
                {
                    deplacements.Add(key, new List<DeplacementsNoeudPlaque>());
                }

                deplacements[key].Add(deplacement);
            }

            var efforts = _effortsPoints[phaseId];
            for (var i = 0; i < resultats3D.EffortsPlaques.Count; i++)
            {
                var effort = resultats3D.EffortsPlaques[i];
                var key = new ResultatKey(effort.Ecran, effort.X.ValueForChartControl, effort.Y.ValueForChartControl);
                if (!efforts.ContainsKey(key))
                {
                    efforts.Add(key, new List<EffortsPointPlaque>());
                }

                efforts[key].Add(effort);
            }

            var pressions = _ressortPressions[phaseId];
            for (var i = 0; i < resultats3D.RessortsPressions.Count; i++)
            {
                var pression = resultats3D.RessortsPressions[i];
                var key = new ResultatKey(pression.Ecran, pression.X.ValueForChartControl, pression.Y.ValueForChartControl);
                if (!pressions.ContainsKey(key))
                {
                    pressions.Add(key, new List<RessortsPression>());
                }

                pressions[key].Add(pression);
            }

            // Coordinates are derived from the grouped dictionaries, so this has to follow the
            // three grouping loops.
            ComputeFullCoordinates(structure, phaseId);
            _phasesComputed.Add(phaseId);
        }

        private void ComputeFullCoordinates(Structure3D structure, int phaseId)
        {
            if (_wallsStructure == null)
            {
                _wallsStructure =
                    Structure3DHelper.GetStructureWalls(structure).ToDictionary(w => w.Number);
            }

            var deplacementPlaque = _deplacementPlaques[phaseId];
            var effortsPoints = _effortsPoints[phaseId];
            var screenCoordinates = _screenCoordinates[phaseId];
            // Only positions carrying both a displacement and a force get a coordinate entry;
            // spring pressions play no part here.
            foreach (var key in deplacementPlaque.Keys)
            {
                if (effortsPoints.ContainsKey(key))
                {
                    if (!screenCoordinates.ContainsKey(key.ScreenNumber))
                    {
                        screenCoordinates[key.ScreenNumber] = new SortedSet<CoordinatesKey>();
                    }

                    // Screens outside 1..Count keep distance 0, so all their points compare equal
                    // and the set keeps only the first one added.
                    var distance = 0.0;
                    // Within 1..Count the screen number must also be a wall Number present in the
                    // dictionary, otherwise the lookup throws.
                    if (key.ScreenNumber > 0 && key.ScreenNumber <= _wallsStructure.Count)
                    {
                        var wall = _wallsStructure[key.ScreenNumber];
                        var wallXStart = wall.Node1.X.ValueForChartControl;
                        var wallYStart = wall.Node1.Y.ValueForChartControl;
                        var wallXEnd = wall.Node2.X.ValueForChartControl;
                        var wallYEnd = wall.Node2.Y.ValueForChartControl;
                        var dx = wallXEnd - wallXStart;
                        var dy = wallYEnd - wallYStart;
                        // Dot product of the point offset with the wall vector, so points sort
                        // from Node1 toward Node2; e.g. Node1 (0,0), Node2 (4,0), point (2,1)
                        // gives 2*4 + 1*0 = 8, the projected length 2 times the wall length 4.
                        distance = (key.X - wallXStart) * dx + (key.Y - wallYStart) * dy;
                    }

                    screenCoordinates[key.ScreenNumber].Add(new CoordinatesKey(key.X, key.Y, distance));
                }
            }
        }

        /// <summary>
        /// Retrieves the list of coordinates for a specific screen
        /// </summary>
        public List<CoordinatesKey> GetScreenCoordinateDeplacement(int numeroEcran, int phaseId, Structure3D structure)
        {
            if (_screenCoordinates is null)
            {
                return new List<CoordinatesKey>();
            }

            // Returns a fresh list in ascending Distance order; an unknown phase or screen yields
            // an empty list.
            if (_screenCoordinates.TryGetValue(phaseId, out var phaseScreenCoordinates)
                && phaseScreenCoordinates.TryGetValue(numeroEcran, out var coordinates))
            {
                return coordinates.ToList();
            }

            return new List<CoordinatesKey>();
        }

        public List<DeplacementsNoeudPlaque> GetDeplacementPlaque(ResultatKey resultatKey, int phaseId)
        {
            // The returned list is the cached instance, so changes made by the caller persist in
            // the cache; a missing phase or key gives a new empty list.
            if (_deplacementPlaques.TryGetValue(phaseId, out var valeurs) && valeurs.TryGetValue(resultatKey, out var deplacementsNoeudPlaque))
            {
                return deplacementsNoeudPlaque;
            }

            return new List<DeplacementsNoeudPlaque>();
        }

        public List<EffortsPointPlaque> GetEffortsPointsPlaques(ResultatKey resultatKey, int phaseId)
        {
            if (_effortsPoints.TryGetValue(phaseId, out var valeurs) && valeurs.TryGetValue(resultatKey, out var effortsPoints))
            {
                return effortsPoints;
            }

            return new List<EffortsPointPlaque>();
        }

        public List<RessortsPression> GetRessortsPression(ResultatKey resultatKey, int phaseId)
        {
            // Indexes directly, so the phase and screen must have coordinates, and First throws on
            // an empty set; the first element is the point with the smallest Distance.
            var firstCoordinates = _screenCoordinates[phaseId][resultatKey.ScreenNumber].First();
            // Exact comparison tells whether the key is that first point along the wall, which
            // chooses the Index2 pair kept below.
            var keepRightBorder = firstCoordinates.X == resultatKey.X && firstCoordinates.Y == resultatKey.Y;
            if (_ressortPressions.TryGetValue(phaseId, out var valeurs) &&
                valeurs.TryGetValue(resultatKey, out var ressortsPressions))
            {
                // The first point keeps records with Index2 3 or 2, any other point keeps 1 or 4;
                // a new list is returned and the cached one is left unfiltered.
                return ressortsPressions
                .Where(rp => keepRightBorder ?
                    rp.Index2 == 3 ||
                    rp.Index2 == 2 :
                    rp.Index2 == 1 ||
                    rp.Index2 == 4)
                .ToList();
            }

            return new List<RessortsPression>();
        }
    }
}
