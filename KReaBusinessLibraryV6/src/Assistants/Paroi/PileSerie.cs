using MessagePack;
using KReaBusinessLibraryV6.ConvertibleData;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using KReaBusinessLibraryV6.Assistants;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
	/// <summary>
	/// Catalogue entry for a pile series, with three id and text pairs.
	/// </summary>
	public class PileSerie
	{
		public int IdSerie
		{
			get;
			set;
		}
		public string Nom
		{
			get;
			set;
		}
		public string Picture
		{
			get;
			set;
		}
		public int C1Id
		{
			get;
			set;
		}
		public string C1Text
		{
			get;
			set;
		}
		public int C2Id
		{
			get;
			set;
		}
		public string C2Text
		{
			get;
			set;
		}
		public int CFId
		{
			get;
			set;
		}
		public string CFText
		{
			get;
			set;
		}

        public enum SerieLevel
        {
            MainSerie,
            SubSerie1,
            SubSerie2,
        }

		// Constructeur
		public PileSerie()
		{
		}
		
		// Copie réciproque
		public void CopyFrom(PileSerie source)
		{
			// Copies every property by assignment; the strings are immutable, so nothing mutable
			// is shared with the source.
			IdSerie = source.IdSerie;
			Nom = source.Nom;
			Picture = source.Picture;
			C1Id = source.C1Id;
			C1Text = source.C1Text;
			C2Id = source.C2Id;
			C2Text = source.C2Text;
			CFId = source.CFId;
			CFText = source.CFText;
		}

		/// <summary>
		/// Retourne le tableau des objets PileSerie de la liste de PileSerie.
		/// </summary>
		/// <param name="list">Liste de PileSerie.</param>
		/// <returns></returns>
		public static System.Array GetPilesSeriesValuesFromList(List<PileSerie> list)
		{
			// Keeps list order; an empty list gives an empty array, and a null list throws.
			object[] PilesSeriesArray = new object[list.Count];
			int i = 0;
			foreach (PileSerie serie in list)
			{
				PilesSeriesArray[i] = serie;
				i++;
			}
			return PilesSeriesArray;
		}

		/// <summary>
		/// Retourne le tableau du nom des objets PileSerie de la liste de PileSerie.
		/// </summary>
		/// <param name="list">Liste de PileSerie.</param>
		/// <returns></returns>
		public static string[] GetPilesSeriesTextFromList(List<PileSerie> list)
		{
			// Names come out at the same index as their series, so the arrays can be matched by
			// position; a null Nom stays null.
			string[] PilesSeriesArray = new string[list.Count];
			int i = 0;
			foreach (PileSerie serie in list)
			{
				PilesSeriesArray[i] = serie.Nom;
				i++;
			}
			return PilesSeriesArray;
		}
	}
}
