namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Classe au cas où des paramètres devraient être ajoutés par la suite.
    /// </summary>
    public class BeamData
    {
        /// <summary>
        /// Identifier of the section set.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Section de l'élément poutre
        /// </summary>
        public double Section { get; set; }

        /// <summary>
        /// Inertie en Torsion
        /// </summary>
        public double InertieTorsion { get; set; }

        /// <summary>
        /// Inertie Flexion Horizontale (Autour de Oz)
        /// </summary>
        public double InertieFlexionHorizontale { get; set; }


        /// <summary>
        /// Inertie Flexion Verticale (Autour de Oy)
        /// </summary>
        public double InertieFlexionVerticale { get; set; }
    }
}
