/*
 * Holds wall verification results: VerifBilanKranz gathers Kranz check lines and counts as
 * justified only when each line is ok. VerifBilanVertMEL extends the vertical balance check with
 * four vertical earth-pressure resultants, for thrust and for passive pressure, above and below
 * Zn, plus an inclination correction factor.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Resultats
{
	public class VerifBilanKranz
	{
		[XmlElement("LignesVerifBilanKranz")]
		public List<LigneVerifBilanKranz> LignesVerifBilanKranz { get; set; }

		// Path to the detailed Kranz results file
		public static string PathFichierDetailleKranz { get; set; }

		public EnumCoteParoi CoteMassif {  get; set; }
		public VerifBilanKranz()
		{
			LignesVerifBilanKranz = new List<LigneVerifBilanKranz>();
			// The path is static, so building any instance clears it for all instances, and that
			// includes an instance built by XML deserialization.
			PathFichierDetailleKranz = string.Empty;
		}

		public bool EstJustifie
		{
			get
			{
				// An empty list makes the check justified.
				foreach (var item in LignesVerifBilanKranz)
				{
					if (!item.IsOk)
					{
						return false;
					}
				}
				return true;
			}
		}

	}

	public class VerifBilanVertMEL : VerifBilanVertMISS
	{
		public Data ResultanteVerticalePressionsTerresAuDessusZnPoussee { get; set; }
		public Data ResultanteVerticalePressionsTerresAuDessusZnButee { get; set; }
		public Data ResultanteVerticalePressionsTerresSousZnPoussee { get; set; }
		public Data ResultanteVerticalePressionsTerresSousZnButee { get; set; }

		public Data FacteurCorrecteurInclinaison { get; set; }

		/// <summary>
		/// Each value starts initialized with its label and unit type; the correction factor has no
		/// unit and shows two decimals.
		/// </summary>
		public VerifBilanVertMEL()
		{
			ResultanteVerticalePressionsTerresAuDessusZnPoussee = DataHelper.GetInitializedData(ResultanteVerticalePressionsTerresAuDessusZnPoussee, "Pv1+,d", EnumDataType.Effort, true);
			ResultanteVerticalePressionsTerresAuDessusZnButee = DataHelper.GetInitializedData(ResultanteVerticalePressionsTerresAuDessusZnButee, "Pv2+,d", EnumDataType.Effort, true);
			ResultanteVerticalePressionsTerresSousZnPoussee = DataHelper.GetInitializedData(ResultanteVerticalePressionsTerresSousZnPoussee, "Pv1-,d", EnumDataType.Effort, true);
			ResultanteVerticalePressionsTerresSousZnButee = DataHelper.GetInitializedData(ResultanteVerticalePressionsTerresSousZnButee, "Pv2-,d", EnumDataType.Effort, true);

			FacteurCorrecteurInclinaison = DataHelper.GetInitializedData(FacteurCorrecteurInclinaison, "Xcb", EnumDataType.SansUnite2Decimales, false);
		}

	}
}
