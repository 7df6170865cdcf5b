/*
 * Holds the seismic settings that an ActionSeisme applies to one soil: two unit weights, a Ferme
 * or Ouvert behaviour for each side, and four user-defined cotes, TBwfG1/G2 on the left and
 * TBwfD1/D2 on the right. CheckIntegrity fills this object's own ErrorMessages. It always checks
 * both unit weights and checks a side's pair of cotes only when the action is user-defined and
 * that side is Ouvert. The TBwf properties return either the user values or levels read from the
 * parent action's phase and project, depending on ParentAction.IsUserDefined.
 * CompareForActionPanel orders soils for display, and GetStringToPrint builds the printable lines.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;


namespace KReaBusinessLibraryV6.Actions
{
    public class SeismeSoilData : ISoilModifier
    {
        public Soil SolModifie { get; set; }
        public EnumCoteParoi CoteApplication { get; set; }


        /// <summary>
        /// Starts at -1 from the default constructor, with no soil attached.
        /// </summary>
        public int NumeroSol { get; set; }
        /// <summary>
        /// Empty when no soil is attached. For a modified soil the localized name of
        /// CoteApplication is appended, giving "&lt;soil name&gt; - &lt;localized side&gt;".
        /// </summary>
        public string NomSol
        {
            get
            {
                if (SolModifie == null)
                {
                    return string.Empty;
                }
                else
                {
                    string retour = SolModifie.Nom;
                    if (SolModifie.IsModified)
                    {
                        retour = string.Format("{0} - {1}", retour, Project.Localizer[Enum.GetName(typeof(EnumCoteParoi), CoteApplication), LocalizedGroup.Enumerations]);
                    }
                    return retour;
                }
            }
        }
        /// <summary>
        /// Comportement OUVERT ou FERME d'un côté
        /// </summary>

        public enum EnumOuvertFerme
        {
            Ferme,
            Ouvert
        }

        /// <summary>
        /// Only a side set to Ouvert has its two TBwf cotes checked and printed.
        /// </summary>
        public EnumOuvertFerme ComportementGauche { get; set; }

        public EnumOuvertFerme ComportementDroite { get; set; }


        public Data PoidsVolumiqueHumide { get; set; }
        public Data PoidsVolumiqueDejauge { get; set; }

        /// <summary>
        /// User values for the two cotes of each side. They are read through the TBwf properties
        /// only when the parent action is user-defined or ParentAction is null.
        /// </summary>
        public Data UserDefinedTBwfG1 { get; set; }
        public Data UserDefinedTBwfG2 { get; set; }
        public Data UserDefinedTBwfD1 { get; set; }
        public Data UserDefinedTBwfD2 { get; set; }

        /// <summary>
        /// This object's own error list, separate from the parent action's; HasError reads it, and
        /// CheckIntegrity clears it first.
        /// </summary>
        public ErrorMessages ErrorMessages { get; set; }
        public bool HasError => ErrorMessages.HasError;

        /// <summary>
        /// Flag permettant de spécifié si la donnée de l'action ou de l'état a été mis à jour depuis celle des sols
        /// </summary>
        public bool IsUpdatedFromProjectSoils { get; set; }

        /// <summary>
        /// Starts with no soil, applied to GaucheEtDroite, and with ParentAction left null, so the
        /// TBwf properties return the user values until it is set.
        /// </summary>
        public SeismeSoilData()
        {

            NumeroSol = -1;
            SolModifie = null;
            CoteApplication = EnumCoteParoi.GaucheEtDroite;

            PoidsVolumiqueHumide = new Data("γ", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.PoidsVolumique, false);
            PoidsVolumiqueDejauge = new Data("γd", KReaBusinessLibraryV6.ConvertibleData.EnumDataType.PoidsVolumique, false);

            UserDefinedTBwfG1 = new Data("TBwfG1", EnumDataType.DistanceCote, false);
            UserDefinedTBwfG2 = new Data("TBwfG2", EnumDataType.DistanceCote, false);
            UserDefinedTBwfD1 = new Data("TBwfD1", EnumDataType.DistanceCote, false);
            UserDefinedTBwfD2 = new Data("TBwfD2", EnumDataType.DistanceCote, false);

            ErrorMessages = new ErrorMessages();
        }

        /// <summary>
        /// Cette méthode appelle les méthodes de vérification de format et de cohérence.
        /// </summary>
        /// <param name="actionSeisme"></param>
        /// <returns></returns>
        public bool CheckIntegrity(ActionSeisme actionSeisme)
        {
            // Clearing first keeps errors from an earlier check from making HasError stay true.
            ErrorMessages.Clear();

            // This overload of CheckDataFormat receives the error list and the localized label of
            // the field, unlike the one-argument form used by the point classes.
            Data poidVolumiqueHumide = DataHelper.CheckDataFormat(PoidsVolumiqueHumide, ErrorMessages, GetPrintLocalization("PoidsVolumiqueHumide"));
            Data poidVolumiqueDejauge = DataHelper.CheckDataFormat(PoidsVolumiqueDejauge, ErrorMessages, GetPrintLocalization("PoidsVolumiqueDejauge"));      
            if(!poidVolumiqueHumide.IsNullOrVoid())
            {
                PoidsVolumiqueHumide.CopyFrom(poidVolumiqueHumide);
            }
            else
            {
                PoidsVolumiqueHumide.InputString = null;
                AddError(PoidsVolumiqueHumide, "CommonErrors.ErreurChampObligatoireAvecParametre", GetPrintLocalization("PoidsVolumiqueHumide"));
            }

            if (!poidVolumiqueDejauge.IsNullOrVoid())
            {
                PoidsVolumiqueDejauge.CopyFrom(poidVolumiqueDejauge);
            }
            else
            {
                PoidsVolumiqueDejauge.InputString = null;
                AddError(PoidsVolumiqueDejauge, "CommonErrors.ErreurChampObligatoireAvecParametre", GetPrintLocalization("PoidsVolumiqueDejauge"));
            }

            // The side checks depend on the action's IsUserDefined. The print method instead tests
            // ShowAdvancedParameters and CalculationMode == UserDefinedWaterLevel.
            if (actionSeisme.IsUserDefined)
            {
                if(ComportementGauche == EnumOuvertFerme.Ouvert)
                {
                    Data TBwfG1Processed = DataHelper.CheckDataFormat(UserDefinedTBwfG1, ErrorMessages, GetPrintLocalization("TBwfG1"));
                    Data TBwfG2Processed = DataHelper.CheckDataFormat(UserDefinedTBwfG2, ErrorMessages, GetPrintLocalization("TBwfG2"));
                    if (!TBwfG1Processed.IsNullOrVoid())
                    {
                        UserDefinedTBwfG1.CopyFrom(TBwfG1Processed);
                    }
                    else
                    {
                        UserDefinedTBwfG1.InputString = null;
                        AddError(UserDefinedTBwfG1, "CommonErrors.ErreurChampObligatoireAvecParametre", GetPrintLocalization("TBwfG1"));
                    }
                    if (!TBwfG2Processed.IsNullOrVoid())
                    {
                        UserDefinedTBwfG2.CopyFrom(TBwfG2Processed);
                    }
                    else
                    {
                        UserDefinedTBwfG2.InputString = null;
                        AddError(UserDefinedTBwfG2, "CommonErrors.ErreurChampObligatoireAvecParametre", GetPrintLocalization("TBwfG2"));
                    }

                    //On ne vérifie pas la cohérence entre les deux champs, car nous allons utiliser le min et le max des deux valeurs dans les calculs
                }
                if (ComportementDroite == EnumOuvertFerme.Ouvert)
                {
                    Data TBwfD2Processed = DataHelper.CheckDataFormat(UserDefinedTBwfD2, ErrorMessages, GetPrintLocalization("TBwfD2"));
                    Data TBwfD1Processed = DataHelper.CheckDataFormat(UserDefinedTBwfD1, ErrorMessages, GetPrintLocalization("TBwfD1"));
                    if (!TBwfD1Processed.IsNullOrVoid())
                    {
                        UserDefinedTBwfD1.CopyFrom(TBwfD1Processed);
                    }
                    else
                    {
                        UserDefinedTBwfD1.InputString = null;
                        AddError(UserDefinedTBwfD1, "CommonErrors.ErreurChampObligatoireAvecParametre", GetPrintLocalization("TBwfD1"));
                    }
                    if (!TBwfD2Processed.IsNullOrVoid())
                    {
                        UserDefinedTBwfD2.CopyFrom(TBwfD2Processed);
                    }
                    else
                    {
                        UserDefinedTBwfD2.InputString = null;
                        AddError(UserDefinedTBwfD2, "CommonErrors.ErreurChampObligatoireAvecParametre", GetPrintLocalization("TBwfD2"));
                    }

                    //On ne vérifie pas la cohérence entre les deux champs, car nous allons utiliser le min et le max des deux valeurs dans les calculs

                }
            }

            // The result is read from ErrorMessages, so any message added to that list during this
            // call makes it false.
            return !HasError;
        }

        /// <summary>
        /// Adds the message to this object's list and, when data is not null, to that Data's own
        /// list as well.
        /// </summary>
        public void AddError(Data data, string message)
        {
            ErrorMessages.Add(message);
            data?.ErrorMessages.Add(message);
        }

        /// <summary>
        /// Looks the key up in the Erreurs group and places param into the {0} placeholder before
        /// adding the message to both lists.
        /// </summary>
        public void AddError(Data data, string messageKey, string param)
        {
            string message = string.Format(Project.Localizer[messageKey, LocalizedGroup.Erreurs], param);
            ErrorMessages.Add(message);
            data?.ErrorMessages.Add(message);
        }

        /// <summary>
        /// XmlIgnore keeps it out of serialization, so after loading it is null until the owner
        /// sets it again, and the TBwf properties fall back to the user values.
        /// </summary>
        [XmlIgnore]
        public ActionSeisme ParentAction { get; set; }

        /// <summary>
        /// When the action is not user-defined, the phase's GetNiveauNappe for Gauche gives the
        /// value and the stored user value is ignored.
        /// </summary>
        [XmlIgnore]
        public Data TBwfG1
        {
            get
            {
                if (ParentAction != null)
                {
                    if (!ParentAction.IsUserDefined)
                    {
                        return ParentAction.ParentPhase.GetNiveauNappe(EnumCoteParoi.Gauche);
                    }
                    else
                    {
                        return UserDefinedTBwfG1;
                    }
                }
                else
                {
                    return UserDefinedTBwfG1;
                }
            }
        }
        /// <summary>
        /// When the action is not user-defined, GetNiveauPiedEcranInitial from the project's
        /// ProprietesEcran gives the value; TBwfD2 returns the same one.
        /// </summary>
        [XmlIgnore]
        public Data TBwfG2
        {
            get
            {
                if (ParentAction != null)
                {
                    if (!ParentAction.IsUserDefined)
                    {
                        return ParentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial();
                    }
                    else
                    {
                        return UserDefinedTBwfG2;
                    }
                }
                else
                {
                    return UserDefinedTBwfG2;
                }

            }
        }
        /// <summary>
        /// Right-side counterpart of TBwfG1, using GetNiveauNappe for Droite.
        /// </summary>
        [XmlIgnore]
        public Data TBwfD1
        {
            get
            {
                if (ParentAction != null)
                {
                    if (!ParentAction.IsUserDefined)
                    {
                        return ParentAction.ParentPhase.GetNiveauNappe(EnumCoteParoi.Droite);
                    }
                    else
                    {
                        return UserDefinedTBwfD1;
                    }
                }
                else
                {
                    return UserDefinedTBwfD1;
                }
            }
        }
        /// <summary>
        /// Right-side counterpart of TBwfG2; both sides share the same computed value.
        /// </summary>
        [XmlIgnore]
        public Data TBwfD2
        {
            get
            {
                if (ParentAction != null)
                {
                    if (!ParentAction.IsUserDefined)
                    {
                        return ParentAction.ParentPhase.ParentPhasage.ParentDonneesProjet.ProprietesEcran.GetNiveauPiedEcranInitial();
                    }
                    else
                    {
                        return UserDefinedTBwfD2;
                    }
                }
                else
                {
                    return UserDefinedTBwfD2;
                }

            }
        }

        /// <summary>
        /// Backfill soils come first. Within a group, soils at the same top level are ordered left
        /// side first. If both are Gauche, or neither is, the result is 0. Otherwise the
        /// order falls back to the top level. SolModifie must not be null.
        /// </summary>
        public static int CompareForActionPanel(Project project, SeismeSoilData sol1, SeismeSoilData sol2)
        {
            //Les deux sont null
            if (sol1 == null && sol2 == null)
            {
                return 0;
            }

            //L'un ou l'autre est null, l'un au moins défini
            if (sol1 == null || sol2 == null)
            {
                if (sol1 != null)
                {
                    return -1;
                }
                return 1;
            }
            //Si les deux ne sont pas null

            //On classe d'abord par remblai

            if (sol1.SolModifie.IsInRemblai && !sol2.SolModifie.IsInRemblai)
            {
                return -1;
            }
            if (!sol1.SolModifie.IsInRemblai && sol2.SolModifie.IsInRemblai)
            {
                return 1;
            }
            // Top levels are compared with exact double equality. At equal tops only "Gauche or
            // not" matters, so Droite and GaucheEtDroite tie. Example: Gauche against Droite at
            // the same top gives -1.
            if (sol1.SolModifie.NiveauToitCouche.Value == sol2.SolModifie.NiveauToitCouche.Value)
            {
                if ((sol1.CoteApplication == EnumCoteParoi.Gauche) == (sol2.CoteApplication == EnumCoteParoi.Gauche))
                {
                    return 0;
                }
                if (sol1.CoteApplication == EnumCoteParoi.Gauche)
                {
                    return -1;
                }
                return 1;
            }

            // Different top levels are handed to Soil.CompareSoilDataByNiveauToit, and the side
            // plays no part in that case.
            return Soil.CompareSoilDataByNiveauToit(project, sol1.SolModifie, sol2.SolModifie);//pas besoin de comparer le côté ici, car la comparaison est faite à 2 étapes
        }


        #region Impression

        /// <summary>
        /// Builds the key KreaPrintSynthPhas.&lt;runtime type name&gt;.&lt;printKey&gt; in the
        /// Controls group; CheckIntegrity also uses these labels in its error messages.
        /// </summary>
        private string GetPrintLocalization(string printKey)
        {
            return Project.Localizer[string.Format("KreaPrintSynthPhas.{0}.{1}", GetType().Name.ToString(), printKey), LocalizedGroup.Controls];
        }
        /// <summary>
        /// Cette méthode sert à imprimer les critères de calcul.
        /// </summary>
        /// <param name="inline"></param>
        public List<string> GetStringToPrint(bool inline)
        {
            List<string> retour = new List<string>();

            string format;
            int tabs;
            // Inline mode ends entries without a line break and indents them by one tab; otherwise
            // each entry ends with CRLF and gets two tabs. The soil name line always ends with
            // CRLF and has one tab.
            format = inline ? "{0} {1}" : "{0} {1}\r\n";
            tabs = inline ? 1 : 2;
            retour.Add((string.Format("{0}\r\n", NomSol)).AddTab(1));
            retour.Add(string.Format(format, GetPrintLocalization("PoidsVolumiqueHumide"), PoidsVolumiqueHumide.DisplayUnitAndValue).AddTab(tabs));
            retour.Add(string.Format(format, GetPrintLocalization("PoidsVolumiqueDejauge"), PoidsVolumiqueDejauge.DisplayUnitAndValue).AddTab(tabs));
            retour.Add(string.Format(format, GetPrintLocalization("ComportementGauche"), ComportementGauche.LocalizedString()).AddTab(tabs));
            retour.Add(string.Format(format, GetPrintLocalization("ComportementDroite"), ComportementDroite.LocalizedString()).AddTab(tabs));
            // The TBwf lines appear only with advanced parameters shown and the
            // UserDefinedWaterLevel mode, and only for Ouvert sides. They go through the TBwf
            // properties, so they print the value those properties resolve.
            if (ParentAction != null && ParentAction.ShowAdvancedParameters && ParentAction.CalculationMode == ActionSeisme.SeismicCalculationMode.UserDefinedWaterLevel)
            {
                if (ComportementGauche == EnumOuvertFerme.Ouvert)
                {
                    retour.Add((string.Format(format, GetPrintLocalization("TBwfG1"), TBwfG1.DisplayUnitAndValue)).AddTab(tabs));
                    retour.Add((string.Format(format, GetPrintLocalization("TBwfG2"), TBwfG2.DisplayUnitAndValue)).AddTab(tabs));
                }

                if (ComportementDroite == EnumOuvertFerme.Ouvert)
                {
                    retour.Add((string.Format(format, GetPrintLocalization("TBwfD1"), TBwfD1.DisplayUnitAndValue)).AddTab(tabs));
                    retour.Add((string.Format(format, GetPrintLocalization("TBwfD2"), TBwfD2.DisplayUnitAndValue)).AddTab(tabs));
                }

            }
            return retour;
        }

        #endregion
    }
}
