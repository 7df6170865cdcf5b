/*
 * Describes one pile section as a set of Data values plus identifiers and text fields. It adds a
 * derived EI and helpers to copy a pile or turn a pile list into an object array.
 */
using MessagePack;
using KReaBusinessLibraryV6.ConvertibleData;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using KReaBusinessLibraryV6.Assistants;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
	public class Pile
	{
		public int Id { get; set; }
		public int Serie { get; set; }
		public string NomSection { get; set; }
		public Data BSyst { get; set; }
		public Data Height { get; set; }
		public Data Inertia { get; set; }
		public Data Module { get; set; }
		public Data Weight { get; set; }
		public string Prod { get; set; }

		/// <summary>
		/// Built anew on each read; the value is 2.1 × Inertia when Inertia is neither null nor
		/// void, so Inertia = 1000 gives 2100, otherwise the value stays unset.
		/// </summary>
		public Data EI
		{
			get
			{
				Data data = new Data("EI", EnumDataType.ProduitInertie, true);
				if (!DataHelper.IsNullOrVoid(Inertia))
				{
					data.Value = 2.1 * Inertia.Value;
				}
				return data;
			}
			
		}
		
		// Constructor
		public Pile()
		{
			// These instances must exist before CopyFrom runs, since it copies into them instead
			// of replacing them.
			BSyst = new Data("Bsyst", EnumDataType.PetiteDistanceSansDecimale, false);
			Height = new Data("Height", EnumDataType.PetiteDistance1Decimale, false);
			Inertia = new Data("Inertia", EnumDataType.Inertie, false);
			Module = new Data("Module", EnumDataType.ModulePile, false);
			Weight = new Data("Weight", EnumDataType.PoidsPile, false);
		}
		
		// Copie réciproque
		public void CopyFrom(Pile source)
		{
			Id = source.Id;
			Serie = source.Serie;
			NomSection = source.NomSection;
			BSyst.CopyFrom(source.BSyst);
			Height.CopyFrom(source.Height);
			Inertia.CopyFrom(source.Inertia);
			Module.CopyFrom(source.Module);
			Weight.CopyFrom(source.Weight);
			Prod = source.Prod;
		}

		/// <summary>
		/// Retourne le tableau des objets Pile de la liste de Pile.
		/// </summary>
		/// <param name="list">Liste de Pile.</param>
		/// <returns></returns>
		public static System.Array GetPilesValuesFromList(List<Pile> list)
		{
			// References are placed in list order; an empty list yields an empty array.
			object[] PilesArray = new object[list.Count];
			int i = 0;
			foreach (Pile pile in list)
			{
				PilesArray[i] = pile;
				i++;
			}
			return PilesArray;
		}
	}
}
