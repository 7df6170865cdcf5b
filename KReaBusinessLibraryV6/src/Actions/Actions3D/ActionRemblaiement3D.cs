using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    /// <summary>
    /// Backfill in 3D, optionally tied to one screen through NumeroEcran; 0 means no specific
    /// screen.
    /// </summary>
    public class ActionRemblaiement3D : ActionRemblaiement, IChoiceScreen
    {

        public int NumeroEcran { get; set; }


        /// <summary>
        /// Computed on every read and excluded from XML, so the level is never stored and follows
        /// the current soil geometry.
        /// </summary>
        [XmlIgnore]
        public override Data NiveauBaseRemblai { get => GetNiveauBaseRemblaiPourEcran(this.NumeroEcran); }



        /// <summary>
        /// Obtient le niveau de base du remblai pour un écran spécifique en 3D.
        /// Si le numero d'écran vaut 0 alors on recherche le plus petit niveau de base de remblai dans
        /// la phase sélectionnée, sinon on recherche le numéro correspondant aux numéro d'écran dans
        /// la liste des écrans de remblai du projet.
        /// </summary>
        /// <param name="numeroEcran"></param>
        /// <returns></returns>
        public Data GetNiveauBaseRemblaiPourEcran(int numeroEcran)
        {
            // With screen 0 and no wall yielding a level, this is returned with its value unset.
            Data result = new Data("zb", EnumDataType.DistanceCote, false);
            if (numeroEcran == 0) //Ecran non spécifié
            {
                Phase selectedPhase = this.ParentPhase;
                //On prend la liste des écrans pour sélectionner le plus petit des niveaux de base de remblai que l'on aurait pour l'écran
                List<WallStructure> walls = selectedPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.GetStructureWalls();
                List<double> coteBaseRemblais = new List<double>();
                foreach (WallStructure wall in walls)
                {
                    Data val = this.GetNiveauBaseRemblaiPourEcranInPhase(wall.Number, this.ParentPhase);
                    if (!DataHelper.IsNullOrVoid(val))
                    {
                        coteBaseRemblais.Add(val.Value);
                    }
                }


                if (coteBaseRemblais.Any())
                {
                    // Lowest base level wins, e.g. walls giving 5.0 and 3.5 yield 3.5.
                    result.Value = coteBaseRemblais.Min();
                }
            }
            else
            {
                result.CopyFrom(this.GetNiveauBaseRemblaiPourEcranInPhase(numeroEcran, this.ParentPhase));
            }

            return result;
        }

        /// <summary>
        /// Obtient le niveau de base du remblai pour un écran et une phase spécifiques
        /// </summary>
        /// <param name="numeroEcran"></param>
        /// <param name="selectedPhase"></param>
        /// <returns></returns>
        private Data GetNiveauBaseRemblaiPourEcranInPhase(int numeroEcran, Phase selectedPhase)
        {
            // Screen 0 is handled by the caller by looping over walls; reaching here with 0 is a
            // caller error.
            if (numeroEcran == 0)
                throw new System.Exception("Pour obtenir le niveau de base du remblai en 3D, il faut spécifier un écran spécifique.");

            List<Soil> listeSols = this.ParentPhase.ParentPhasage.ParentDonneesProjet.GetGeometrieSol(this.CoteApplication,selectedPhase,true, true, true, false, false,false, true, numeroEcran);
            if (listeSols != null && listeSols.Count > 0)
            {
                try
                {

                    // Base of the backfill is the top of the layer just under the backfill soil in
                    // the ordered list.
                    int idEquiv = listeSols.FindIndex(s => s.Identifiant == this.SolRemblai.Identifiant);
                    if (idEquiv >= 0)
                    {
                        if ((idEquiv + 1) < listeSols.Count)
                        {
                            return listeSols[idEquiv + 1].NiveauToitCouche;
                        }
                        else
                        // fallback: choice the bottom level of the section
                        {
                            // Backfill soil is the last layer: fall back to the base of the last
                            // section, or null when there are no sections.
                            if (ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D?.Sections?.Count > 0)
                            {
                                return ParentPhase.ParentPhasage.ParentDonneesProjet.ParentProject.Structure3D.Sections.Last().BaseSection;
                            }
                        }
                    }
                    else
                    {
                        // Backfill soil not found in the list: the top of the first layer is used.
                        return listeSols[0].NiveauToitCouche;
                    }
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            return null;
        }

        public ActionRemblaiement3D()
        {
            this.TypeAction = EnumActions.Remblaiement3D;
        }

        public ActionRemblaiement3D(Phase parentPhase) : base(parentPhase)
        {
            this.TypeAction = EnumActions.Remblaiement3D;
        }
        public override bool CheckIntegrity()
        {
            base.CheckIntegrity();

            //Vérification de la présence d'une excavation 3D sur la même côte d'application sur la phase correspondante
            foreach (KReaAction action in this.ParentPhase.Actions)
            {
                if (action is ActionExcavation3D excAction && this.CoteApplication == excAction.CoteApplication
                    && (this.NumeroEcran == TousLesEcrans || excAction.NumerosEcrans.Count == 0 || excAction.NumerosEcrans.Contains(this.NumeroEcran))
                    )
                {
                    this.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                    excAction.AddError(null, "CommonErrors.CoteApplicationNonDisponible3d");
                    break;
                }
            }
            return !HasError;
        }
    }
}
