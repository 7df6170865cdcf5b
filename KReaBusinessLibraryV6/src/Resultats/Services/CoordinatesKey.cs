using System;

namespace KReaBusinessLibraryV6.Resultats.Services
{
    /// <summary>
    /// Structure contenant les coordonnées et la distance le long du mur
    /// </summary>
    public readonly record struct CoordinatesKey : IComparable<CoordinatesKey>
    {
        /// <summary>
        /// Valeur de l'axe X
        /// </summary>
        public double X { get; }

        /// <summary>
        /// Valeur de l'axe Y
        /// </summary>
        public double Y { get; }

        /// <summary>
        /// Distance le long du mur (calculée par rapport au noeud de départ)
        /// </summary>
        public double Distance { get; }

        public CoordinatesKey(double x, double y, double distance)
        {
            X = x;
            Y = y;
            Distance = distance;
        }

        /// <summary>
        /// Ordering uses Distance alone. In a SortedSet, two keys at the same distance count as one
        /// and the later one is dropped, even if X and Y differ.
        /// </summary>
        public int CompareTo(CoordinatesKey other)
        {
            return Distance.CompareTo(other.Distance);
        }

        /// <summary>
        /// Methode ToString personnalisée
        /// </summary>
        /// <returns>Informations sur la valeur des axes X et Y</returns>
        public override string ToString()
        {
            // Distance is left out of the text.
            return $"X : {X} - Y : {Y}";
        }
    }
}
