using System.Collections.Generic;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;



namespace KReaBusinessLibraryV6.Actions.Obsoletes
{
    /// <summary>
    /// Kept so that older saved projects can still be loaded. It has no checks and prints nothing.
    /// </summary>
    public class ActionDeplacement : KReaAction
    {
        //La classe CDeplacement est chargée de sauvegarder les données en relation avec 
        //une action de déplacement d'un point du terrain exemple : surcharge, etc...


        //Niveau :   Cote théorique du point Terrain pour l'action deplacement.

        //Déplacement : déplacement horizontal du point


        public Data Niveau { get; set; }

        public Data Deplacement { get; set; }

        public Data IdDeplacement { get; set; }

        /// <summary>
        /// The parameterless constructor leaves every Data null. It exists for deserialization, and
        /// CheckIntegrity here does not touch those members.
        /// </summary>
        public ActionDeplacement()
        {

        }

        public ActionDeplacement(Phase parentPhase)
        {
            ParentPhase = parentPhase;
            Niveau = new Data("z", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.DistanceCote);
            Deplacement = new Data("d", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.PetiteDistance);
            IdDeplacement = new Data("id", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.Entier);
            TypeAction = EnumActions.Deplacement;
        }


        public ActionDeplacement(Phase parentPhase, double niveau, double deplacement, int idDeplacement) : this(parentPhase)
        {
            Niveau.Value = niveau;
            Deplacement.Value = deplacement;
            IdDeplacement.Value = idDeplacement;
        }

        public override bool CheckIntegrity()
        {
            // Clearing and then returning !HasError means this action always validates, unless
            // HasError also looks at state outside ErrorMessages.
            ErrorMessages.Clear();
            return !HasError;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            return new List<string>();
        }

        public override void InitFromDataLineDescriptor(IDataLineDescriptor oLine)
        {
            throw new NotSupportedException("Pas d'implémentation nécessaire");
        }

        /// <summary>
        /// Only the level is an elevation; the displacement and its number do not move.
        /// </summary>
        public override void Transpose(double refValue)
        {
            Niveau?.Transpose(refValue);
        }

        public override string GetLocalizedActionName()
        {
            return TypeAction.LocalizedString();
        }
    }
}
