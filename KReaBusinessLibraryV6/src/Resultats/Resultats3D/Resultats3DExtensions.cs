/*
 * Turns 3D plate result lists into IsoValuesData, one extension method per result component, so
 * each can be drawn as a contour plot. There are two families of methods. The action-based
 * overloads find the screen for a KReaAction through MesherResults, then pass through
 * GetValuesFromList, which uses plan X and Y as plot coordinates. The wall-based overloads keep
 * only the results whose Ecran matches WallStructure.Number, and plot each point's abscissa along
 * the wall against its Z. Every public method returns null when any argument, or the result list
 * it reads, is null; otherwise the work goes to IsoValuesData.CreateFromList with selectors for
 * plate number, x, y and value.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Meshers;
using KReaBusinessLibraryV6.Resultats.IsoValues;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    /// <summary>
    /// Immutable pairing of an index with a force; the force is wrapped in a ResultDataStruct so it
    /// carries its own label and data type.
    /// </summary>
    public readonly struct TirantsForce
    {
        /// <summary>
        /// Declared as long while the constructor takes an int, so the stored value is the int
        /// widened on assignment.
        /// </summary>
        public long Index { get; }
        public ResultDataStruct ForceKn { get; }

        public TirantsForce(int index, double forceKn)
        {
            // The label "Force (kN)" and EnumDataType.Effort are fixed here, so every TirantsForce
            // reports the same unit text whatever the caller passes in.
            ForceKn = new ResultDataStruct(forceKn, "Force (kN)", EnumDataType.Effort, false);
            Index = index;
        }
    }

    public static class Resultats3DExtensions
    {
        #region Generic method

        /// <summary>
        /// Verifies if the plaques results are from the same screen than the action (if the number of results is >0).
        /// If not find the quad elements of the given screen to return the data, which means the result in on a beam
        /// </summary>
        private static IsoValuesData GetValuesFromList<T>(List<T> resultats, KReaAction action, MesherResults mesherResults, Func<T, double> getValue) where T : IPlaqueResultat
        {
            // Every later filter compares against this screen number, so one wrong mapping here
            // empties or mixes all three branches below.
            int screen = mesherResults.GetScreenForAction(action);
            // First branch: keep only the results that are tagged with this screen directly
            // through Ecran.
            List<T> plaqueResultats_ = resultats.Where(d => d.Ecran == screen).ToList();
            if (plaqueResultats_.Count > 0)
            {
                // The triangle flag comes from the first matching result alone, so the branch
                // treats the whole set as all-triangle or all-quad.
                bool isTriangle = plaqueResultats_[0].IsTriangle;
                // Coordinates and value are read through ValueForChartControl; getValue picks
                // which component becomes the plotted value.
                var isoValues = IsoValuesData.CreateFromList(plaqueResultats_, d => d.NumPlaque, d => d.X.ValueForChartControl, d => d.Y.ValueForChartControl, d => getValue(d));
                isoValues.IsTriangle = isTriangle;
                return isoValues;
            }

            // Second branch, reached only when no result carries this screen: collect the indices
            // of the quad elements the mesher placed on the screen.
            var quads = mesherResults.ScreenToPopulatedMeshQuad[screen].Select(d => d.Index).ToList();
            // Results are matched by NumPlaque against the quad indices and triangles are
            // excluded. List.Contains scans the list, so the cost grows with the number of results
            // times the number of quads. Example: screen 3 has no Ecran matches, its quads are
            // {10, 11}, and a non-triangle result with NumPlaque 10 is kept here.
            plaqueResultats_ = resultats.Where(d => !d.IsTriangle && quads.Contains(d.NumPlaque)).ToList();
            if (plaqueResultats_.Count > 0)
            {
                // IsTriangle is not set in this branch, so it keeps whatever value CreateFromList
                // gives it.
                return IsoValuesData.CreateFromList(plaqueResultats_, d => d.NumPlaque, d => d.X.ValueForChartControl, d => d.Y.ValueForChartControl, d => getValue(d));
            }

            // Third branch, reached when neither screen tags nor quad indices matched: the same
            // lookup, but against the screen's triangle elements.
            List<int> tris = mesherResults.ScreenToPopulatedMeshTriangle[screen].Select(d => d.Index).ToList();
            // No count check is made before this call, so CreateFromList can receive an empty list
            // when nothing matches at all.
            var stensorsIsoValues = IsoValuesData.CreateFromList(resultats.Where(d => d.IsTriangle && tris.Contains(d.NumPlaque)).ToList(), d => d.NumPlaque, d => d.X.ValueForChartControl, d => d.Y.ValueForChartControl, d => getValue(d));
            // The data is marked as triangular even if the filtered list was empty.
            stensorsIsoValues.IsTriangle = true;
            return stensorsIsoValues;
        }
        #endregion

        #region From Action and MesherResults
        /// <summary>
        /// Each action-based method differs from the others only in the list it reads and the
        /// component passed as getValue; this one plots Nyy from EffortsPlaques.
        /// </summary>
        public static IsoValuesData GetEffortNormalPlaquesIsoNyyValuesData(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.EffortsPlaques, action, mesherResults, d => d.Nyy.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Same path as the Nyy overload, but plotting Nxx.
        /// </summary>
        public static IsoValuesData GetEffortNormalPlaquesIsoNxxValuesData(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.EffortsPlaques, action, mesherResults, d => d.Nxx.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Reads the Sy component, despite "Vertical" in the name.
        /// </summary>
        public static IsoValuesData GetEffortsTranchantsVerticalSysData(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.EffortsPlaques, action, mesherResults, d => d.Sy.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Reads the Sx component from the same plate force list.
        /// </summary>
        public static IsoValuesData GetEffortsTranchantsVerticalSxsData(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.EffortsPlaques, action, mesherResults, d => d.Sx.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Plots the Myy moment component from EffortsPlaques.
        /// </summary>
        public static IsoValuesData GetMomentPlaquesMyyIsoValuesData(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.EffortsPlaques, action, mesherResults, d => d.Myy.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Plots the Mxx moment component from EffortsPlaques.
        /// </summary>
        public static IsoValuesData GetMomentPlaquesMxxIsoValuesData(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.EffortsPlaques, action, mesherResults, d => d.Mxx.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Displacement overloads check DeplacementsPlaques rather than EffortsPlaques before
        /// filtering; this one plots Ux.
        /// </summary>
        public static IsoValuesData GetDeplacementPlaquesIsoValuesDataUx(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.DeplacementsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.DeplacementsPlaques, action, mesherResults, d => d.Ux.ValueForChartControl);
            return resul;
        }
        /// <summary>
        /// Plots the Un displacement component, using the same screen resolution as the other
        /// action overloads.
        /// </summary>
        public static IsoValuesData GetDeplacementPlaquesIsoValuesDataUn(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.DeplacementsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.DeplacementsPlaques, action, mesherResults, d => d.Un.ValueForChartControl);
            return resul;
        }
        /// <summary>
        /// Plots the Uy displacement component.
        /// </summary>
        public static IsoValuesData GetDeplacementPlaquesIsoValuesDataUy(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.DeplacementsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.DeplacementsPlaques, action, mesherResults, d => d.Uy.ValueForChartControl);
            return resul;
        }
        /// <summary>
        /// Plots the Uz displacement component.
        /// </summary>
        public static IsoValuesData GetDeplacementPlaquesIsoValuesDataUz(this Resultats3D resultats3D, KReaAction action, MesherResults mesherResults)
        {
            if (resultats3D == null || resultats3D.DeplacementsPlaques == null || action == null || mesherResults == null) return null;
            var resul = GetValuesFromList(resultats3D.DeplacementsPlaques, action, mesherResults, d => d.Uz.ValueForChartControl);
            return resul;
        }

        #endregion

        #region From current wall
        /// <summary>
        /// Wall-based overload. Results are matched only on Ecran == currentWall.Number, with no
        /// quad or triangle fallback, and IsTriangle is never set. The horizontal coordinate is the
        /// point projected onto the wall, and the vertical coordinate is Z.
        /// </summary>
        public static IsoValuesData GetEffortNormalPlaquesIsoNyyValuesData(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.EffortsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Nyy.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Same filtering and projection as the Nyy wall overload, but the value is Nxx.
        /// </summary>
        public static IsoValuesData GetEffortNormalPlaquesIsoNxxValuesData(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.EffortsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Nxx.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Plots Sy along the wall; these overloads share names with the action-based ones and are
        /// told apart only by their parameters.
        /// </summary>
        public static IsoValuesData GetEffortsTranchantsPlaquesIsoSyValuesData(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.EffortsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Sy.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Plots Sx along the wall.
        /// </summary>
        public static IsoValuesData GetEffortsTranchantsPlaquesIsoSxValuesData(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.EffortsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Sx.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Plots Myy along the wall.
        /// </summary>
        public static IsoValuesData GetMomentPlaquesIsoMyyValuesData(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.EffortsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Myy.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Plots Mxx along the wall.
        /// </summary>
        public static IsoValuesData GetMomentPlaquesIsoMxxValuesData(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.EffortsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.EffortsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Mxx.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Displacement wall overloads read DeplacementsPlaques and return null when that list is
        /// null; this one plots Ux.
        /// </summary>
        public static IsoValuesData GetDeplacementPlaquesIsoValuesDataUx(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.DeplacementsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.DeplacementsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Ux.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Plots Un along the wall.
        /// </summary>
        public static IsoValuesData GetDeplacementPlaquesIsoValuesDataUn(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.DeplacementsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.DeplacementsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Un.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Converts a plan point into a position along the segment from Node1 to Node2, using
        /// GeometryHelper.GetAbscisseOnSegment. It runs once per result inside the x selector, so
        /// the wall's node coordinates are read again for every point.
        /// </summary>
        private static double GetResultAbscisseOnWall(double x, double y, WallStructure wall) => GeometryHelper.GetAbscisseOnSegment(x, y, wall.Node1.X.ValueForChartControl, wall.Node1.Y.ValueForChartControl, wall.Node2.X.ValueForChartControl, wall.Node2.Y.ValueForChartControl);

        /// <summary>
        /// Plots Uy, with the same wall filter and abscissa projection as the overloads above.
        /// </summary>
        public static IsoValuesData GetDeplacementPlaquesIsoValuesDataUy(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.DeplacementsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.DeplacementsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Uy.ValueForChartControl);
            return resul;
        }

        /// <summary>
        /// Plots Uz, the last displacement component, along the wall.
        /// </summary>
        public static IsoValuesData GetDeplacementPlaquesIsoValuesDataUz(this Resultats3D resultats3D, WallStructure currentWall)
        {
            if (resultats3D == null || resultats3D.DeplacementsPlaques == null || currentWall == null) return null;
            var resul = IsoValuesData.CreateFromList(resultats3D.DeplacementsPlaques.Where(d => d.Ecran == currentWall.Number).ToList(), d => d.NumPlaque, d => GetResultAbscisseOnWall(d.X.ValueForChartControl, d.Y.ValueForChartControl, currentWall), d => d.Z.ValueForChartControl, d => d.Uz.ValueForChartControl);
            return resul;
        }

        #endregion
    }
}
