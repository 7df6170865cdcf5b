/*
 * Holds one result row of the wall deviation assistant as named, typed Data values. The
 * constructor calls InitDataMembers, which sets each property through
 * DataHelper.GetInitializedData with its display symbol and data type. A new row therefore has
 * every property already set up for the caller to fill.
 */
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
    public class AssistantDeviationResultLine
    {
        #region Properties

        public Data ISect { get; set; }
        public Data Zt { get; set; }
        public Data Zb { get; set; }
        public Data H { get; set; }
        public Data R { get; set; }
        public Data T { get; set; }
        public Data Rc { get; set; }
        public Data W { get; set; }

        #endregion Proprietes

        #region Constructors

        public AssistantDeviationResultLine()
        {
            InitDataMembers();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Passes each property's current value along with its symbol, EnumDataType and flag. W is
        /// the only member given true as the last argument; every other member gets false. A new
        /// member needs its own line here, or it stays null after construction.
        /// </summary>
        private void InitDataMembers()
        {
            ISect = DataHelper.GetInitializedData(ISect, "iSect", EnumDataType.Entier, false);
            Zt = DataHelper.GetInitializedData(Zt, "zt", EnumDataType.DistanceCote, false);
            Zb = DataHelper.GetInitializedData(Zb, "zb", EnumDataType.DistanceCote, false);
            H = DataHelper.GetInitializedData(H, "h", EnumDataType.DistanceCote, false);
            R = DataHelper.GetInitializedData(R, "R", EnumDataType.DistanceCote, false);
            T = DataHelper.GetInitializedData(T, "t", EnumDataType.DistanceCote, false);
            Rc = DataHelper.GetInitializedData(Rc, "Rc", EnumDataType.RigiditeCylindrique, false);
            W = DataHelper.GetInitializedData(W, "w", EnumDataType.PoidsSurfacique, true);
        }

        #endregion Methods
    }
}
