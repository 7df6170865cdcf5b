namespace KReaBusinessLibraryV6.Resultats.Services
{
    /// <summary>
    /// Coordonnées d'une position sur l'écran
    /// </summary>
    public readonly struct Coordinates
    {
        /// <summary>
        /// Position sur l'axe X
        /// </summary>
        public double X { get; }

        /// <summary>
        /// Position sur l'axe Y
        /// </summary>
        public double Y { get; }

        /// <summary>
        /// Plain pair of values; being readonly, an instance cannot change after construction.
        /// </summary>
        public Coordinates(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
