using System;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Localization;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Classe d'assistants pour la donnée ka/kp ou Ky.
    /// Cela regroupe les assistants de Kérisel & Absi, de Rankine et de Coulomb.
    /// </summary>
    public class AssistantKayKpy : Assistant
    {
        /// <summary>
        /// L'assistant choisi pour le calcul du ka
        /// </summary>
        public enum EnumAssistantKayKpy { Aucun, KeriselAbsi, Coulomb, Rankine };

        /// <summary>
        /// L'assistant choisi pour le calcul du ka
        /// </summary>
        public EnumAssistantKayKpy SelectedAssistantKa { get; set; }
        /// <summary>
        /// L'assistant choisi pour le calcul du kp
        /// </summary>
        public EnumAssistantKayKpy SelectedAssistantKp { get; set; }
        /// <summary>
        /// L'assistant de calcul de Kérisel & Absi
        /// </summary>
        public AssistantKeriselAbsi AssistantKeriselAbsi { get; set; }
        /// <summary>
        /// L'assistant Coulomb de calcul de ka
        /// </summary>
        public AssistantCoulomb AssistantCoulombKa { get; set; }
        /// <summary>
        /// L'assistant Coulomb de calcul de kp
        /// </summary>
        public AssistantCoulomb AssistantCoulombKp { get; set; }
        /// <summary>
        /// L'assistant de calcul de Rankine
        /// </summary>
        public AssistantRankine AssistantRankine { get; set; }
        /// <summary>
        /// Retourne la valeur calculée par les donnés de l'assistant de ka/Ky.
        /// </summary>
        public ConvertibleData.Data KaNew(IKeriselAbsiReader reader)
        {
            // When the selected assistant is Aucun, no case matches and the "Ka" result is
            // returned void.
            ConvertibleData.Data result = new ConvertibleData.Data("Ka", ConvertibleData.EnumDataType.SansUnite);

            switch (this.SelectedAssistantKa)
            {
                case AssistantKayKpy.EnumAssistantKayKpy.KeriselAbsi:
                    // The Kérisel & Absi value needs the reader. The other assistants ignore it.
                    result.CopyFrom(this.AssistantKeriselAbsi.GetValeurRetenueHorizontale(AssistantKeriselAbsi.EnumTypeMilieu.PousseeMilieuPesant, reader));
                    break;
                case AssistantKayKpy.EnumAssistantKayKpy.Coulomb:
                    // Only AssistantCoulombKa is used for Ka. AssistantCoulombKp is used only for
                    // Kp, so the two Coulomb inputs stay independent.
                    result.CopyFrom(this.AssistantCoulombKa.ValeurHorizontale);
                    break;
                case AssistantKayKpy.EnumAssistantKayKpy.Rankine:
                    result.CopyFrom(this.AssistantRankine.CoefficientPousseeActiveHorizontale);
                    break;
            }

            // A separate copy is stored, so changes later made by the caller to the returned value
            // do not alter LastCalculatedKa. Every call overwrites it, even when the result is
            // void.
            LastCalculatedKa = new ConvertibleData.Data(result);
            return result;
        }

        /// <summary>
        /// Retient la dernière valeur de Ka calculée en y appliquant obligatoirement le type d'assistant actif, pour donner un aperçu correcte du Ka calculé. C'est également pour appliquer obligatoirement le type d'assistant actif étant donné que l'on fait un 'copy constructor' dans le calcul du Ka ci-dessus.
        /// </summary>
        public ConvertibleData.Data LastCalculatedKa { get; set; }
        /// <summary>
        /// Retient la dernière valeur de Kp calculée en y appliquant obligatoirement le type d'assistant actif, pour donner un aperçu correcte du Kp calculé. C'est également pour appliquer obligatoirement le type d'assistant actif étant donné que l'on fait un 'copy constructor' dans le calcul du Kp ci-dessus.
        /// </summary>
        public ConvertibleData.Data LastCalculatedKp { get; set; }
        /// <summary>
        /// Retourne la valeur calculée par les donnés de l'assistant de kp/ky.
        /// </summary>
        public ConvertibleData.Data KpNew(IKeriselAbsiReader reader)
        {
            // Mirror of KaNew, using the passive medium, AssistantCoulombKp and the passive
            // Rankine value.
            ConvertibleData.Data result = new ConvertibleData.Data("Kp", ConvertibleData.EnumDataType.SansUnite);

            switch (this.SelectedAssistantKp)
            {
                case AssistantKayKpy.EnumAssistantKayKpy.KeriselAbsi:
                    result.CopyFrom(this.AssistantKeriselAbsi.GetValeurRetenueHorizontale(AssistantKeriselAbsi.EnumTypeMilieu.ButeeMilieuPesant, reader));
                    break;
                case AssistantKayKpy.EnumAssistantKayKpy.Coulomb:
                    result.CopyFrom(this.AssistantCoulombKp.ValeurHorizontale);
                    break;
                case AssistantKayKpy.EnumAssistantKayKpy.Rankine:
                    result.CopyFrom(this.AssistantRankine.CoefficientPousseePassiveHorizontale);
                    break;
            }

            // Overwritten on every call, void included.
            LastCalculatedKp = new ConvertibleData.Data(result);
            return result;
        }

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public AssistantKayKpy(): base()
        {
            // With Aucun selected on both sides, KaNew and KpNew return void values and
            // IsFromThisAssistant returns false.
            this.SelectedAssistantKa = EnumAssistantKayKpy.Aucun;
            this.SelectedAssistantKp = EnumAssistantKayKpy.Aucun;

            // Two Coulomb instances are kept because Ka and Kp may use different β, λ and δ/φ'. A
            // single Rankine assistant serves both.
            this.AssistantCoulombKa = new AssistantCoulomb();
            this.AssistantCoulombKp = new AssistantCoulomb();
            this.AssistantKeriselAbsi = new AssistantKeriselAbsi();
            this.AssistantRankine = new AssistantRankine();
        }

        /// <summary>
        /// Recopie l'objet passé en paramètre dans l'objet courant
        /// </summary>
        public void CopyFrom(AssistantKayKpy source)
        {
            this.SelectedAssistantKa = source.SelectedAssistantKa;
            this.SelectedAssistantKp = source.SelectedAssistantKp;

            // New sub-assistants are created before copying, so this object never shares them with
            // the source.
            this.AssistantCoulombKa = new AssistantCoulomb();
            this.AssistantCoulombKa.CopyFrom(source.AssistantCoulombKa);

            this.AssistantCoulombKp = new AssistantCoulomb();
            this.AssistantCoulombKp.CopyFrom(source.AssistantCoulombKp);

            this.AssistantKeriselAbsi = new AssistantKeriselAbsi();
            this.AssistantKeriselAbsi.CopyFrom(source.AssistantKeriselAbsi);

            this.AssistantRankine = new AssistantRankine();
            this.AssistantRankine.CopyFrom(source.AssistantRankine);

            this.LastCalculatedKa = source.LastCalculatedKa == null ? null : new ConvertibleData.Data(source.LastCalculatedKa);
            this.LastCalculatedKp = source.LastCalculatedKp == null ? null : new ConvertibleData.Data(source.LastCalculatedKp);

            this.ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// Vérifie la cohérence des données calculées et l'exactitude des données fournies par l'utilisateur
        /// </summary>
        public override bool CheckIntegrity()
        {
            // Only clears the messages. The sub-assistants are not checked here, so this always
            // returns true.
            this.ErrorMessages.Clear();

            return !this.HasError;
        }

        /// <summary>
        /// Vrai si la source de la donnée en paramètre provient d'un des assistants de kay/kpy défini par l'objet
        /// </summary>
        public bool IsFromThisAssistant(ConvertibleData.Data data, AssistantCoulomb.EnumAssistantCoulombType typePousseButee, IKeriselAbsiReader reader)
        {
            // A void value never counts as coming from this assistant.
            if (ConvertibleData.DataHelper.IsNullOrVoid(data)) return false;

            if (typePousseButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee && this.SelectedAssistantKa == EnumAssistantKayKpy.Aucun) return false;
            if (typePousseButee == AssistantCoulomb.EnumAssistantCoulombType.Butee && this.SelectedAssistantKp == EnumAssistantKayKpy.Aucun) return false;

            // The match is made on DisplayValue, so two values equal at display precision count as
            // the same. KaNew runs twice here, and each run overwrites LastCalculatedKa.
            if (typePousseButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee && !ConvertibleData.DataHelper.IsNullOrVoid(this.KaNew(reader)) && this.KaNew(reader).DisplayValue == data.DisplayValue) return true;
            // Same rule for the passive side. KpNew runs twice and overwrites LastCalculatedKp.
            if (typePousseButee == AssistantCoulomb.EnumAssistantCoulombType.Butee && !ConvertibleData.DataHelper.IsNullOrVoid(this.KpNew(reader)) && this.KpNew(reader).DisplayValue == data.DisplayValue) return true;

            return false;
        }

        /// <summary>
        /// Assistant de calcul Kérisel & Absi, Rankine ou Coulomb
        /// </summary>
        public Printing.LineToPrintWizards.LineToPrintWizard GetLineToPrintWizard(AssistantCoulomb.EnumAssistantCoulombType typePousseeButee, AssistantKayKpy.EnumAssistantKayKpy typeAssistant, string libelle, string nomSol, IKeriselAbsiReader reader)
        {
            // Stays null for Aucun or an unknown assistant type. Callers must handle a null line.
            Printing.LineToPrintWizards.LineToPrintWizardSols result = null;
            switch (typeAssistant)
            {
                case AssistantKayKpy.EnumAssistantKayKpy.KeriselAbsi:
                    AssistantKeriselAbsiButeePoussee obj;
                    if (typePousseeButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee)
                    {
                        obj = AssistantKeriselAbsi.AssistantKa;
                    }
                    else
                    {
                        obj = AssistantKeriselAbsi.AssistantKp;
                    }
                    Printing.LineToPrintWizards.LineToPrintWizardKA lineToPrintWizardKA = obj.GetLineToPrintWizard();
                    // The printed value is the current horizontal result from KaNew or KpNew, so
                    // building the line also updates LastCalculatedKa or LastCalculatedKp.
                    lineToPrintWizardKA.Valeur = new ConvertibleData.Data(typePousseeButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee ? KaNew(reader) : KpNew(reader));
                    // The Ky label is used for the Kérisel & Absi, Coulomb and Rankine lines
                    // alike.
                    lineToPrintWizardKA.Coefficient = Project.Localizer[typePousseeButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee ? "KReaPrintAssistantsTab.KaY" : "KReaPrintAssistantsTab.KpY", LocalizedGroup.Controls];
                    result = lineToPrintWizardKA;
                    break;
                case AssistantKayKpy.EnumAssistantKayKpy.Coulomb:
                    AssistantCoulomb coulomb;
                    if (typePousseeButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee)
                    {
                        coulomb = AssistantCoulombKa;
                    }
                    else
                    {
                        coulomb = AssistantCoulombKp;
                    }
                    Printing.LineToPrintWizards.LineToPrintWizardCoulomb lineToPrintWizardCoulomb = coulomb.GetLineToPrintWizard();
                    lineToPrintWizardCoulomb.Valeur = new ConvertibleData.Data(typePousseeButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee ? KaNew(reader) : KpNew(reader));
                    lineToPrintWizardCoulomb.Coefficient = Project.Localizer[typePousseeButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee ? "KReaPrintAssistantsTab.KaY" : "KReaPrintAssistantsTab.KpY", LocalizedGroup.Controls];
                    result = lineToPrintWizardCoulomb;
                    break;
                case AssistantKayKpy.EnumAssistantKayKpy.Rankine:
                    // A single Rankine assistant serves both sides, so the same input line is
                    // printed for Ka and Kp. Only Valeur and Coefficient differ.
                    Printing.LineToPrintWizards.LineToPrintWizardRankine lineToPrintWizardRankine = this.AssistantRankine.GetLineToPrintWizard();
                    lineToPrintWizardRankine.Valeur = new ConvertibleData.Data(typePousseeButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee ? KaNew(reader) : KpNew(reader));
                    lineToPrintWizardRankine.Coefficient = Project.Localizer[typePousseeButee == AssistantCoulomb.EnumAssistantCoulombType.Poussee ? "KReaPrintAssistantsTab.KaY" : "KReaPrintAssistantsTab.KpY", LocalizedGroup.Controls];
                    result = lineToPrintWizardRankine;
                    break;
                case AssistantKayKpy.EnumAssistantKayKpy.Aucun:
                default:
                    break;
            }

            // The action label and soil layer name are set in one place for every kind of line.
            if (result != null)
            {
                result.Action = libelle;
                result.NomCouche = nomSol;
            }
            return result;
        }
    }
}
