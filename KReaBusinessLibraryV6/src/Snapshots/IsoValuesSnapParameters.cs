using KReaBusinessLibraryV6.Actions;

namespace KReaBusinessLibraryV6.Snapshots
{
    //La classe IsoValuesSnapParameters représente 
    //les paramètres d'instantanés des isovaleurs
    public class IsoValuesSnapParameters
    {
        // action
        public KReaAction CurrentAction { get; set; }
        // numéro de l'écran
        public int ScreenNumber { get; set; }
        // le type de résultat iso
        public EnumTypeResultIso ResultType { get; set; }


        //Retourne une copie des paramètres
        public IsoValuesSnapParameters Copy()
        {
            // This is a shallow copy: the copy shares the same CurrentAction instance.
            return new IsoValuesSnapParameters()
            {
                CurrentAction = this.CurrentAction,
                ScreenNumber = this.ScreenNumber,
                ResultType = this.ResultType
            };
        }
    }
}
