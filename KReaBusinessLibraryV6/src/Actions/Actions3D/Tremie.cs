using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Trémie (ouverture rectangulaire) d'une dalle 3D : coin (X, Y) et dimensions selon X et Y.
    /// </summary>
    public class Tremie
    {
        /// <summary>
        /// Numéro de la trémie dans la dalle (à partir de 1).
        /// </summary>
        public Data Index { get; set; }

        /// <summary>
        /// Abscisse X du coin de la trémie.
        /// </summary>
        public Data X { get; set; }

        /// <summary>
        /// Ordonnée Y du coin de la trémie.
        /// </summary>
        public Data Y { get; set; }

        /// <summary>
        /// Longueur de la trémie selon X.
        /// </summary>
        public Data LengthX { get; set; }

        /// <summary>
        /// Longueur de la trémie selon Y.
        /// </summary>
        public Data LengthY { get; set; }

        /// <summary>
        /// Constructeur d'une trémie vide (utilisé aussi pour la sérialisation).
        /// </summary>
        public Tremie()
        {
            Index = DataHelper.GetInitializedData(Index, "n°", EnumDataType.Entier, false);
            X = DataHelper.GetInitializedData(X, "X", EnumDataType.DistanceCote, false);
            Y = DataHelper.GetInitializedData(Y, "Y", EnumDataType.DistanceCote, false);
            LengthX = DataHelper.GetInitializedData(LengthX, "Lx", EnumDataType.DistanceCote, false);
            LengthY = DataHelper.GetInitializedData(LengthY, "Ly", EnumDataType.DistanceCote, false);
        }

        /// <summary>
        /// Vérifie le format des saisies ; les erreurs sont portées par chaque donnée. Les longueurs
        /// doivent être strictement positives.
        /// </summary>
        public void CheckIntegrity()
        {
            DataHelper.DataBasicCheckIntegrity(X);
            DataHelper.DataBasicCheckIntegrity(Y);
            if (DataHelper.DataBasicCheckIntegrity(LengthX) && LengthX.Value <= 0)
            {
                LengthX.ErrorMessages.Add("CommonErrors.InfEgalZero");
            }
            if (DataHelper.DataBasicCheckIntegrity(LengthY) && LengthY.Value <= 0)
            {
                LengthY.ErrorMessages.Add("CommonErrors.InfEgalZero");
            }
        }
    }
}
