/*
 * Keeps one running extremum per action code: GetExtrema creates and stores an initialized effort
 * value for an unknown code, and UpdateExtrema merges each new value into that stored instance.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using System.Collections.Generic;

namespace KReaBusinessLibraryV6.Resultats
{
	public class SyntheseExtremaManager
	{
		readonly Dictionary<string, Data> _extrema = new Dictionary<string, Data>();

		public SyntheseExtremaManager()
		{ }
		public void UpdateExtrema(string codeAction, Data newValue, bool isMaxValue = true)
		{
			Data oldValue = GetExtrema(codeAction);

			if (DataHelper.IsNullOrVoid(oldValue))
			{
				oldValue.CopyFrom(newValue);
				return;
			}

			Data tmp = DataHelper.GetMinOrMaxData(oldValue, newValue, isMaxValue);
			// The result is copied into the stored instance rather than replacing the dictionary
			// entry, so a caller holding that reference sees the update.
			oldValue.CopyFrom(tmp);
		}
		public Data GetExtrema(string codeAction)
		{
			Data extrema = null;

			if (!_extrema.ContainsKey(codeAction))
			{
				extrema = DataHelper.GetInitializedData(extrema,
					"Effort", EnumDataType.Effort, true);
				_extrema.Add(codeAction, extrema);
			}
			else
			{
				foreach (var kvpTmp in _extrema)
				{
					if (kvpTmp.Key == codeAction)
						extrema = kvpTmp.Value;
				}
			}

			return extrema;
		}
	}
}
