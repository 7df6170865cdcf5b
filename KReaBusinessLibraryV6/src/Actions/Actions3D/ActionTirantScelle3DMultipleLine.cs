using System;
using System.Collections.Generic;
using MessagePack;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Classe pour représenter un tirant scellé en 3D pour une ligne multiple.
    /// </summary>
    public class ActionTirantScelle3DMultipleLine
    {
        /// <summary>
        /// Action tirant scellé en 3D.
        /// </summary>
        public ActionTirantScelle3D TirantAction { get; set; }

        /// <summary>
        /// Données du nombre de tirants.
        /// </summary>
        internal Data _number;

        /// <summary>
        /// Constructeur.
        /// </summary>
        public ActionTirantScelle3DMultipleLine()
        {
            // Number is read-only from outside. CheckIntegrity sets it to the anchor's action
            // number.
            _number = DataHelper.GetInitializedData(_number, "Number", EnumDataType.Entier);
        }      

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="parentPhase">Phase parente.</param>
        public ActionTirantScelle3DMultipleLine(Phase parentPhase) : this()
        {
            TirantAction = new ActionTirantScelle3D(parentPhase);
            TirantAction.ChangePrecontrainte = true;
            TirantAction.OptionElastoplastique = true;
        }
        public EnumCoteParoi CoteAncrage { get; set; }
        /// <summary>
        /// Donnée du nombre de tirants.
        /// </summary>
        public Data Number => _number;

        /// <summary>
        /// Donnée de la côte du tirant.
        /// </summary>
        public Data Z => TirantAction.Noeud.LevelPoint;

        /// <summary>
        /// Donnée de la coordonnée X du tirant.
        /// </summary>
        public Data X => TirantAction.Noeud.GlobalX;

        /// <summary>
        /// Donnée de la coordonnée Y du tirant.
        /// </summary>
        public Data Y => TirantAction.Noeud.GlobalY;

        /// <summary>
        /// Donnée de la raideur du tirant.
        /// </summary>
        public Data K => TirantAction.Raideur;

        /// <summary>
        /// Donnée de la précontrainte du tirant.
        /// </summary>
        public Data P => TirantAction.Precontrainte;

        /// <summary>
        /// Donnée de l'angle du tirant.
        /// </summary>
        public Data Alpha => TirantAction.Angle;

        /// <summary>
        /// Donnée de l'inclinaison du tirant dans le plan vertical.
        /// </summary>
        public Data Beta => TirantAction.InclinaisonTirantPlanVertical;

        /// <summary>
        /// Donnée du fmax du tirant.
        /// </summary>
        public Data Fmax => TirantAction.EffortMaximal;

        /// <summary>
        /// Vérifie l'intégrité de l'action.
        /// </summary>
        /// <returns>True si l'action est valide, sinon false.</returns>
        public bool CheckIntegrity()
        {
            // Without an anchor it is invalid, and nothing is initialized.
            if (TirantAction == null) return false;

            //Initialize the number data
            _number.Value = TirantAction.NumeroAction;

            if (!TirantAction.CheckIntegrity())
            {
                return false;
            }

            //Check on the Effort maximal data
            try
            {
                // An Fmax of zero, within 1E-12, turns the elastoplastic option off, so the unset
                // limit is not used or printed. This runs only after the anchor's own check
                // passes.
                if (TirantAction.EffortMaximal != null && IsZero(TirantAction.EffortMaximal.Value))
                {
                    TirantAction.OptionElastoplastique = false;
                }
            }
            catch (Exception)
            {
                // Any exception while reading Fmax is treated as invalid and not passed on.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Vérifie si une valeur vaut 0 à 1E-12 près.
        /// </summary>
        /// <param name="v">Valeur à vérifier.</param>
        /// <returns>True si la valeur vaut zéro, False sinon.</returns>
        private static bool IsZero(double v)
        {
            return Math.Abs(v) < 1E-12;
        }

        /// <summary>
        /// Obtient la liste des chaînes pour logger les informations de l'action.
        /// </summary>
        /// <returns>Liste des chaînes.</returns>
        public List<string> GetStringToPrint()
        {
            if (TirantAction == null) return new List<string>();

            List<string> strList = new List<string>();

            strList.Add($"\tTirant scellé n°{TirantAction.NumeroAction} :");
            // Z aliases the node level, so both sides of ?? read the same Data.
            strList.Add("\t\tz = " + (Z?.DisplayValueAndUnit ?? TirantAction.Noeud.LevelPoint.DisplayValueAndUnit));
            strList.Add("\t\tX = " + TirantAction.Noeud.GlobalX.DisplayValueAndUnit);
            strList.Add("\t\tY = " + TirantAction.Noeud.GlobalY.DisplayValueAndUnit);
            strList.Add("\t\tK = " + TirantAction.Raideur.DisplayValueAndUnit);
            strList.Add("\t\tP = " + TirantAction.Precontrainte.DisplayValueAndUnit);
            strList.Add("\t\tα = " + TirantAction.Angle.DisplayValueAndUnit);
            strList.Add("\t\tβ = " + TirantAction.InclinaisonTirantPlanVertical.DisplayValueAndUnit);
            if (TirantAction.OptionElastoplastique)
            {
                strList.Add("\t\tFmax = " + TirantAction.EffortMaximal.DisplayValueAndUnit);
            }
            return strList;
        }
    }
}
