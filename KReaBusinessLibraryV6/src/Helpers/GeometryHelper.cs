using System;

namespace KReaBusinessLibraryV6.Helpers
{
    public static class GeometryHelper
    {
        /// <summary>
        /// Calcule l'abscisse (distance depuis le début) d'un point projeté sur un segment
        /// </summary>
        /// <param name="x">Coordonnée X du point</param>
        /// <param name="y">Coordonnée Y du point</param>
        /// <param name="x1">Coordonnée X du début du segment</param>
        /// <param name="y1">Coordonnée Y du début du segment</param>
        /// <param name="x2">Coordonnée X de la fin du segment</param>
        /// <param name="y2">Coordonnée Y de la fin du segment</param>
        /// <returns>Abscisse du point projeté sur le segment</returns>
        public static double GetAbscisseOnSegment(double x, double y, double x1, double y1, double x2, double y2)
        {
            double segmentLength = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
            // A degenerate segment returns abscissa 0 rather than dividing by zero.
            if (segmentLength < 1e-10)
                return 0;

            double dx = x - x1;
            double dy = y - y1;

            // Normalised projection parameter t; the result t·length is not clamped, so a point
            // beyond the ends yields a negative value or one above the length.
            double dotProduct = (dx * (x2 - x1) + dy * (y2 - y1)) / (segmentLength * segmentLength);

            return dotProduct * segmentLength;
        }

        /// <summary>
        /// Calcule la distance minimale entre un point et un segment, ainsi que l'abscisse projetée
        /// </summary>
        /// <param name="pointX">Coordonnée X du point</param>
        /// <param name="pointY">Coordonnée Y du point</param>
        /// <param name="segmentX1">Coordonnée X du début du segment</param>
        /// <param name="segmentY1">Coordonnée Y du début du segment</param>
        /// <param name="segmentX2">Coordonnée X de la fin du segment</param>
        /// <param name="segmentY2">Coordonnée Y de la fin du segment</param>
        /// <returns>Tuple contenant (distance minimale, abscisse projetée, projection valide)</returns>
        public static (double distance, double abscissa, bool isProjectionOnSegment) CalculateDistanceAndAbscissaToWall(
            double pointX, double pointY,
            double segmentX1, double segmentY1,
            double segmentX2, double segmentY2)
        {
            double segmentLength = Math.Sqrt((segmentX2 - segmentX1) * (segmentX2 - segmentX1) +
                                           (segmentY2 - segmentY1) * (segmentY2 - segmentY1));

            // Gestion du cas où les points du segment sont confondus
            if (segmentLength < 1e-10)
            {
                double distance = Math.Sqrt((pointX - segmentX1) * (pointX - segmentX1) +
                                          (pointY - segmentY1) * (pointY - segmentY1));
                return (distance, 0, true);
            }

            // Calcul du produit scalaire pour déterminer la position du point projeté
            double dx = pointX - segmentX1;
            double dy = pointY - segmentY1;

            // Paramètre t où le point projeté = segmentPoint1 + t * (segmentPoint2 - segmentPoint1)
            double t = (dx * (segmentX2 - segmentX1) + dy * (segmentY2 - segmentY1)) /
                      (segmentLength * segmentLength);

            // Point projeté sur la ligne du segment
            double projectedX = segmentX1 + t * (segmentX2 - segmentX1);
            double projectedY = segmentY1 + t * (segmentY2 - segmentY1);

            // Distance entre le point et sa projection sur la ligne infinie
            double distanceToSegment = Math.Sqrt((pointX - projectedX) * (pointX - projectedX) +
                                                 (pointY - projectedY) * (pointY - projectedY));

            // Calcul de l'abscisse (distance depuis segmentPoint1 vers le point projeté sur la ligne infinie)
            double abscissa = t * segmentLength; // t * segmentLength représente la distance de segmentPoint1 au point projeté

            // Vérification si la projection est sur le segment (0 <= t <= 1)
            bool isProjectionOnSegment = t >= 0 && t <= 1;

            // Si la projection n'est pas sur le segment, calculer la distance minimale aux extrémités
            if (!isProjectionOnSegment)
            {
                double distanceToP1 = Math.Sqrt(dx * dx + dy * dy);
                double distanceToP2 = Math.Sqrt((pointX - segmentX2) * (pointX - segmentX2) +
                                               (pointY - segmentY2) * (pointY - segmentY2));

                // On a tie the second end wins; the flag still returns false, so callers can tell
                // that the point was snapped to an end.
                if (distanceToP1 < distanceToP2)
                {
                    distanceToSegment = distanceToP1;
                    abscissa = 0; // L'extrémité du paroi 0
                }
                else
                {
                    distanceToSegment = distanceToP2;
                    abscissa = segmentLength; // L'extrémité du paroi (longueur totale)
                }
            }

            return (distanceToSegment, abscissa, isProjectionOnSegment);
        }
    }
}
