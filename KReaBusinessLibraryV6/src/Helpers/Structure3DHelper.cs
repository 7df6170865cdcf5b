using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;

namespace KReaBusinessLibraryV6.Helpers;

public static class Structure3DHelper
{
    /// <summary>
    /// Les parois structure sont les chaine de noeuds de la structure, en fonction de la forme de la fouille
    /// </summary>
    /// <param name="structure"></param>
    /// <returns></returns>
    public static List<WallStructure> GetStructureWalls(this Structure3D structure)
    {
        List<WallStructure> walls = new List<WallStructure>();
        // Integrity is checked before the nodes are read, so the node list is consistent when
        // walls are built.
        structure.CheckIntegrity();

        if (structure.Nodes.Count < 2)
            return walls;

        // Créer les murs entre les nœuds consécutifs
        for (int i = 0; i < structure.Nodes.Count - 1; i++)
        {
            // Walls are numbered from 1 in node order; closed structures get one more wall,
            // numbered Count, that links the last node to the first.
            var wallNumber = walls.Count + 1;
            var wall = new WallStructure(wallNumber, structure.Nodes[i], structure.Nodes[i + 1]);
            walls.Add(wall);
        }

        // Connecter le dernier nœud au premier si la structure est fermée
        if (structure.IsClosed)
        {
            var wallNumber = walls.Count + 1;
            var closingWall =
                new WallStructure(wallNumber, structure.Nodes[structure.Nodes.Count - 1], structure.Nodes[0]);
            walls.Add(closingWall);
        }

        return walls;
    }

    /// <summary>
    /// Détermine si une liste de points coordonnées forme un cycle dans le sens des aiguilles d'une montre
    /// Utilise l'algorithme du "shoelace formula" pour calculer l'aire signée du polygone
    /// </summary>
    /// <param name="points">Liste des points du polygone dans l'ordre</param>
    /// <returns>True si le cycle est dans le sens des aiguilles d'une montre, False sinon</returns>
    public static bool IsClockwise(this List<NodeStructure> points)
    {
        // Fewer than 3 points throws rather than returning false.
        if (points.Count < 3)
            throw new ArgumentException("Un polygone doit avoir au moins 3 sommets.");

        double areaSigned = 0;
        for (int i = 0; i < points.Count; i++)
        {
            int j = (i + 1) % points.Count;
            // This is the trapezoid form of the shoelace formula; a positive sum means clockwise
            // with Y pointing up.
            areaSigned += (points[j].X.Value - points[i].X.Value) * (points[j].Y.Value + points[i].Y.Value);
        }

        return areaSigned > 0;
    }

    /// <summary>
    /// Trouve le mur de la structure le plus proche d'un point donné ainsi que son abscisse le long du mur.
    /// </summary>
    /// <param name="structure"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static (int nearestWallNumber, double abscissa) FindNearestWallAndAbscisse(Structure3D structure,double x, double y)
    {
        // cas rapide pour les structures rectangulaires sans tenir compte de l'orientation
        if (structure.FormeFouille == EnumFormeFouille.Rectangulaire)
        {
            // Exact equality checks on doubles: a point only slightly off an edge falls through to
            // the general search.
            if (y == 0 && x >= 0 && x <= structure.RectangularStructure.XLength.Value)
                return (1, x);
            if (x == structure.RectangularStructure.XLength.Value && y >= 0 &&
                y <= structure.RectangularStructure.YLength.Value)
                return (2, y);
            if (y == structure.RectangularStructure.YLength.Value && x >= 0 &&
                x <= structure.RectangularStructure.XLength.Value)
                return (3, x);
            if (x == 0 && y >= 0 && y <= structure.RectangularStructure.YLength.Value)
                return (4, y);
            // si on n'est sur aucun mur, on passe aux calculs des coordonnées plus profondément
        }

        // Falls back to a tolerance of 0.001 when no project or option is available.
        var precision = Project.ActiveProject?.ProjectOptions?.PrecisionGeometrie?.Value ?? 0.001;
        var nearestWallNumber = -1;
        var minAbscisse = 0.0;

        var walls = GetStructureWalls(structure);
        if (walls.Count == 0) return (nearestWallNumber, minAbscisse);
        var minDistance = double.MaxValue;
        // Stays unused unless some wall lies within precision; otherwise the returned number is -1
        // and the abscissa is 0.
        var bestWallIndex = 1; // Index par défaut basé sur 1
        foreach (var wall in walls)
        {
            // Calcul de la distance du point au mur avec projection et abscisse
            var x1 = wall.Node1.X.Value;
            var y1 = wall.Node1.Y.Value;
            var x2 = wall.Node2.X.Value;
            var y2 = wall.Node2.Y.Value;

            var result = GeometryHelper.CalculateDistanceAndAbscissaToWall(x, y, x1, y1, x2, y2);
            var distance = result.distance;
            var abscissa = result.abscissa;

            // Mise à jour du mur le plus proche si la distance est inférieure au seuil ET plus faible que le minimum actuel
            if (distance < precision && distance < minDistance)
            {
                minDistance = distance;
                bestWallIndex = wall.Number;
                // Negative abscissas are clamped to 0; after the end snapping above, values never
                // exceed the wall length.
                minAbscisse = Math.Max(0, abscissa);
            }
        }

        // Déterminer si le point est sur un mur (distance minimale inférieure au seuil)
        if (minDistance < precision)
        {
            nearestWallNumber = bestWallIndex;
        }

        return (nearestWallNumber, minAbscisse);
    }

    internal static (Data xP, Data yP) ConvertLocalToGlobalCoordinates(int numeroEcran, Data abscissePoint)
    {
        var x = DataHelper.GetInitializedData(new Data(), "X", EnumDataType.DistanceCote);
        var y = DataHelper.GetInitializedData(new Data(), "Y", EnumDataType.DistanceCote);

        // Cas rapides pour fouille rectangulaire avec numéros de mur connus
        if (Project.ActiveProject.Structure3D.FormeFouille == EnumFormeFouille.Rectangulaire)
        {
            switch (numeroEcran)
            {
                case 1: // Mur horizontal - coordonnées fixes à y = 0
                    x.Value = abscissePoint.Value;
                    y.Value = 0;
                    break;
                
                case 2: // Mur vertical - coordonnées fixes à x = XLength
                    x.Value = Project.ActiveProject.Structure3D.RectangularStructure.XLength.Value;
                    y.Value = abscissePoint.Value;
                    break;
                
                case 3: // Mur horizontal - coordonnées fixes à y = YLength
                    x.Value = abscissePoint.Value;
                    y.Value = Project.ActiveProject.Structure3D.RectangularStructure.YLength.Value;
                    break;
                
                case 4: // Mur vertical - coordonnées fixes à x = 0
                    x.Value = 0;
                    y.Value = abscissePoint.Value;
                    break;
            }

            return (x, y);
        }

        // Cas général pour toutes les autres structures
        var walls = GetStructureWalls(Project.ActiveProject.Structure3D);
        var wall = walls.FirstOrDefault(w=> w.Number == numeroEcran);
        if (wall == null)
            wall = walls[0]; 
        var x1 = wall.Node1.X.Value;
        var y1 = wall.Node1.Y.Value;
        var x2 = wall.Node2.X.Value;
        var y2 = wall.Node2.Y.Value;

        var dirX = x2 - x1;
        var dirY = y2 - y1;
        var length = Math.Sqrt(dirX * dirX + dirY * dirY);

        if (length > 1e-10) // Éviter la division par zéro
        {
            var normalizedDirX = dirX / length;
            var normalizedDirY = dirY / length;

            // Position le long du mur
            var abscissaClamped = Math.Max(0, Math.Min(abscissePoint.Value, length)); // x: abscisse curviligne
            x.Value = x1 + abscissaClamped * normalizedDirX;
            y.Value = y1 + abscissaClamped * normalizedDirY;
        }
        else
        {
            // Fallback si les points des murs sont les mêmes
            x.Value = x1;
            y.Value = y1;
        }

        return (x, y);
    }
}
