using KReaBusinessLibraryV6.ConvertibleData;
using System;

namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Représente un patch 3D dans lequel s’appliquent les nouvelles couches de sol.
    /// </summary>
    public class SoilPatch3D
    {
        /// <summary>Nom du patch.</summary>
        public string Nom { get; set; } = string.Empty;

        /// <summary>Identifiant du patch.</summary>
        public Guid Identifiant { get; set; }

        /// <summary>Surface du patch.</summary>
        public Data? Surface { get; set; }
    }
}
