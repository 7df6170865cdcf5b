using MessagePack;
using KReaBusinessLibraryV6.ConvertibleData;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using KReaBusinessLibraryV6.Assistants;

namespace KReaBusinessLibraryV6.Assistants.Paroi
{
	/// <summary>
	/// Equality and hashing use Nom only, so two sections with the same name but different imported
	/// inertia count as equal.
	/// </summary>
	public class SteelSection
	{
		public string Nom
		{
			get;
			set;
		}
		public Data ImportedInertie
		{
			get;
			set;
		}

		/// <summary>
		/// Inertie apparente (I).
		/// </summary>
		public Data Inertie
		{
			// An imported inertia takes priority; otherwise the value is parsed from fixed columns
			// of the name.
			get
			{
				// Si la valeur d'inertie a été importée, on la renvoie, sinon on calcule l'inertie à partir du nom de la section.
				if (!DataHelper.IsNullOrVoid(ImportedInertie))
				{
					return (ImportedInertie);
				}
				else
				{
					Data D = new Data("D", EnumDataType.PetiteDistance, false);
					Data ep = new Data("ep", EnumDataType.PetiteDistance, false);
					// The length check comes first, because Substring throws on a name shorter
					// than 22 characters. D is read from characters 11 to 15 and ep from
					// characters 17 to 21.
					if (Nom.Length >= 22 &&
						D.TrySetValueFromDisplay(Nom.Substring(11, 5), out D) &&
						ep.TrySetValueFromDisplay(Nom.Substring(17, 5), out ep))
					{
						return (FormuleParoi.GetInertieFrom_D_ep(D, ep));
					}
				}
				// Reached when the name is too short or does not parse; the result is then the
				// void imported value.
				return (ImportedInertie);
			}
			
		}
		
		// Constructor
		public SteelSection()
		{
			Nom = string.Empty;
			ImportedInertie = new Data("I", EnumDataType.Inertie, false);
		}
		
		// Copie réciproque
		public void CopyFrom(SteelSection source)
		{
			Nom = source.Nom;
			ImportedInertie.CopyFrom(source.ImportedInertie);
		}
		
		/// <summary>
		/// Retourne le tableau des objets SteelSection de la liste de SteelSection.
		/// </summary>
		/// <param name="list">Liste de SteelSection.</param>
		/// <returns></returns>
		public static System.Array GetSteelSectionsValuesFromList(List<SteelSection> list)
		{
			object[] SteelSectionsArray = new object[list.Count];
			int i = 0;
			foreach (SteelSection steelSection in list)
			{
				SteelSectionsArray[i] = steelSection;
				i++;
			}
			return SteelSectionsArray;
		}

		public override bool Equals(object obj)
		{
			var section = obj as SteelSection;
			if (section == null)
				return false;

			return this.Nom == section.Nom;
		}

		/// <summary>
		/// Retourne le tableau du nom des objets SteelSection de la liste de SteelSection.
		/// </summary>
		/// <param name="list">Liste de SteelSection.</param>
		/// <returns></returns>
		public static string[] GetSteelSectionsTextFromList(List<SteelSection> list)
		{
			string[] SteelSectionsArray = new string[list.Count];
			int i = 0;
			foreach (SteelSection section in list)
			{
				SteelSectionsArray[i] = section.Nom;
				i++;
			}
			return SteelSectionsArray;
		}

		/// <summary>
		/// Hashes Nom only, to stay consistent with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return 217408413 + EqualityComparer<string>.Default.GetHashCode(Nom);
		}
	}
}
