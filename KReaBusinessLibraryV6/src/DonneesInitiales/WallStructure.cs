using KReaBusinessLibraryV6.Actions.Enums;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// Structure d'un mur (Node 1 - Node 2), classe non serializable
    /// </summary>
    public class WallStructure
    {
        /// <summary>
        /// Node1 and Node2 are set only by the constructor, so a wall cannot be re-pointed after it
        /// is created.
        /// </summary>
        public NodeStructure Node1 { get; }

        public NodeStructure Node2 { get; }

        /// <summary>
        /// Numero du mur
        /// </summary>
        public int Number
        {
            get; 
        }

        /// <summary>
        /// Nom mur (Screen 1, Screen 2...)
        /// </summary>
        [XmlIgnore]
        public string LocalizedName
        {
            // Built on each read from the localized "Screen" word and the number, so it follows
            // the current language. It is also left out of XML.
            get => $"{EnumScreenAction.Screen.LocalizedString()} {this.Number}";
        }

        public WallStructure(int wallNumber, NodeStructure node1, NodeStructure node2)
        {
            Number = wallNumber;
            Node1 = node1;
            Node2 = node2;
        }
    }
}
