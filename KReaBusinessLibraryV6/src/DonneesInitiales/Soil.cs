/*
 * Holds one soil layer: its top level, unit weights, strength values, earth-pressure and reaction
 * coefficients, colour, and the assistants that derived some of those coefficients. The
 * constructors build every Data member through InitDataMembers and then apply the default advanced
 * values. CheckIntegrity re-runs that initialisation, checks each member's format, writes valid
 * values back and gathers errors in ErrorMessages, which HasError reads. The Reset methods clear
 * coefficients that depend on φ, δ/φ, c or kh and drop the assistants that produced them, while
 * AutomaticWizard recomputes those coefficients through the assistants. CopyFrom, the legacy line
 * reader and the static compare and lookup helpers all work on the same members.
 */
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Assistants;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using KReaBusinessLibraryV6.Printing.LineToPrintWizards;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    /// <summary>
    /// The component model uses Nom as the default property, so a property editor selects the layer
    /// name first.
    /// </summary>
    [DefaultProperty(nameof(Nom))]
    public class Soil : ITransposable, ISoilAction
    {
        /// <summary>
        /// Marked XmlIgnore, so errors are never persisted. The parameterless constructor creates a
        /// fresh list, and CheckIntegrity clears and refills it on each run.
        /// </summary>
        [XmlIgnore] public ErrorMessages ErrorMessages { get; set; }
        /// <summary>
        /// Reads ErrorMessages directly, so it relies on the list the constructor creates. The
        /// duplicate-level test in CheckIntegrity uses it to ignore other layers that already
        /// failed their own check.
        /// </summary>
        public bool HasError
        {
            get
            {
                return ErrorMessages.HasError;
            }
        }

        /// <summary>
        /// Default for pmax. DesactiveParametreAvances and the legacy line reader write it, and any
        /// other pmax makes CheckIntegrity switch ParamAvances on.
        /// </summary>
        public const double PRESSION_LIMITE_DEF_VALUE = 10000;
        /// <summary>
        /// Default for ka,min. It is used the same way as the pmax default: any other value marks
        /// the layer as using advanced parameters.
        /// </summary>
        public const double KA_MIN_DEF_VALUE = 0.1;

        /// <summary>
        /// Identity of the layer. CheckIntegrity uses it to skip itself when looking for duplicate
        /// levels, and GetSolInListSols matches on it. CopyFrom does not copy it, so a copy keeps
        /// its own identity.
        /// </summary>
        public Guid Identifiant { get; set; }
        /// <summary>
        /// Set to -1 by the parameterless constructor; nothing in this class assigns it afterwards.
        /// </summary>
        public int Numero { get; set; }

        public string Nom { get; set; }

        /// <summary>
        /// Not serialized itself. It converts to and from RgbCouleur through OLE colour values,
        /// which keep red in the low byte, so Color.Red is stored as 255.
        /// </summary>
        [XmlIgnore]
        public Color Couleur
        {
            get
            {
                return ColorTranslator.FromOle(RgbCouleur);
            }
            set
            {
                RgbCouleur = ColorTranslator.ToOle(value);
            }
        }

        /// <summary>
        /// Serialized form of the colour. The parameterless constructor tests it for 0 before
        /// picking a default.
        /// </summary>
        public int RgbCouleur { get; set; }

        /// <summary>
        /// The only member moved by Transpose, and the only one governed by copieNiveau in CopyFrom
        /// and by checkNiveau in CheckIntegrity.
        /// </summary>
        public Data NiveauToitCouche { get; set; }
        public Data PoidsVolumiqueHumide { get; set; }
        public Data PoidsVolumiqueDejauge { get; set; }
        public Data AngleFrottement { get; set; }
        public Data Cohesion { get; set; }
        public Data IncrementCohesion { get; set; }
        public Data ObliquiteContraintePoussee { get; set; }
        /// <summary>
        /// CheckIntegrity forces this to Drained when the project skips ELU checks. Any other
        /// behaviour makes CheckIntegrity pin φ to 0.01, unless the program is AMRetain.
        /// </summary>
        public EnumSoilBehavior Behavior { get; set; }
        /// <summary>
        /// Get-only, so XmlSerializer does not write it; it only serves display.
        /// </summary>
        public string LocalizedBehavior
        {
            get
            {
                return Behavior.LocalizedString();
            }
        }
        public Data ObliquiteContrainteButee { get; set; }

        public Data CoefficientPousseeTerreRepos { get; set; }
        public Data CoefficientPousseeActiveHorizontale { get; set; }
        public Data CoefficientPousseePassiveHorizontale { get; set; }
        public Data CoefficientDecompression { get; set; }
        public Data CoefficientRecompression { get; set; }
        public Data CoefficientPousseeAppliqueCohesion { get; set; }
        public Data CoefficientButeeAppliqueCohesion { get; set; }

        public Data CoefficientReactionHorizontal { get; set; }
        public Data IncrementCoefficientReactionHorizontalProf { get; set; }
        public Data CoefficientReactionVertical { get; set; }
        public Data CoefficientPousseeMinimale { get; set; }
        public Data PressionLimite { get; set; }
        public Data PressionLimiteVerticale { get; set; }
        public Data RaideurPointe { get; set; }
        public Data ChargeLimitePointe { get; set; }

        /// <summary>
        /// Assistants that produced k0, kac/kpc and kh. Null means the coefficient was typed or
        /// reset. CheckIntegrity drops an assistant when its stored result no longer matches the
        /// displayed coefficient.
        /// </summary>
        public AssistantCoefficientPousseeTerresRepos AssistantCoefficientPousseeTerreRepos { get; set; }
        public AssistantKacKpc AssistantKacKpc { get; set; }
        public AssistantCoefficientReaction AssistantCoefficientReaction { get; set; }
        /// <summary>
        /// Unlike the three assistants above, this one is never set to null here; the Reset methods
        /// replace it with a new instance. Its SelectedAssistantKa and SelectedAssistantKp values
        /// record whether Ka and Kp came from it.
        /// </summary>
        public AssistantKayKpy AssistantKayKpy { get; set; }

        /// <summary>
        /// These three flags are serialized under lowercase element names.
        /// </summary>
        [XmlElement("isModified")]
        public bool IsModified { get; set; }
        [XmlElement("isInRemblai")]
        public bool IsInRemblai { get; set; }
        /// <summary>
        /// CheckIntegrity switches this on when any advanced value differs from its default.
        /// DesactiveParametreAvances switches it off and restores those defaults.
        /// </summary>
        [XmlElement("paramAvances")]
        public bool ParamAvances { get; set; }
        public bool DecollementPiedInterdit { get; set; }
        /// <summary>
        /// Not serialized; GetStringSubToPrint returns an empty list while it is null.
        /// </summary>
        [XmlIgnore]
        public SoilDesignValues DesignValues { get; set; }
        public List<string> GetStringSubToPrint(bool inline)
        {
            if (DesignValues == null)
            {
                return new List<string>();
            }

            return DesignValues.GetStringToPrint(inline);
        }

        /// <summary>
        /// XmlSerializer also goes through this constructor, so a loaded layer first gets a new
        /// Identifiant and defaults, which the deserialized values then overwrite.
        /// </summary>
        public Soil()
        {
            Identifiant = Guid.NewGuid();
            Numero = -1;
            Nom = string.Empty;
            ErrorMessages = new ErrorMessages();
            Behavior = EnumSoilBehavior.Drained;
            DecollementPiedInterdit = true;

            // RgbCouleur is still 0 here, so a default colour is drawn from indices 1 to 12,
            // because the upper bound of Random.Next is exclusive.
            if (RgbCouleur == 0)
            {
                int idrandom = new Random().Next(1, 13);
                RgbCouleur = ColorTranslator.ToOle(Configuration.DefaultSoilColor(idrandom));
            }

            // Must run before DesactiveParametreAvances, which writes Value on members that stay
            // null until this call.
            InitDataMembers();

            // A new layer starts with no assistant for k0, kac/kpc or kh.
            AssistantCoefficientPousseeTerreRepos = null;
            AssistantKacKpc = null;
            AssistantCoefficientReaction = null;

            // Created here because CheckIntegrity, GetAllLinesToPrintWizard and AutomaticWizard
            // read it without a null check.
            AssistantKayKpy = new AssistantKayKpy();

            // The layer starts with advanced parameters off and their defaults in place.
            DesactiveParametreAvances();
        }

        /// <summary>
        /// Runs the parameterless constructor first, then replaces its random colour with the one
        /// at the given index.
        /// </summary>
        public Soil(int indexSoilColor) : this()
        {
            RgbCouleur = ColorTranslator.ToOle(Configuration.DefaultSoilColor(indexSoilColor));
        }

        /// <summary>
        /// Each member goes back through DataHelper.GetInitializedData with its symbol, data type
        /// and a flag, and the result replaces it. The constructor calls this while every member is
        /// still null, and CheckIntegrity calls it again before dereferencing them.
        /// </summary>
        private void InitDataMembers()
        {
            NiveauToitCouche = DataHelper.GetInitializedData(NiveauToitCouche, "zt", EnumDataType.DistanceCote, false);
            PoidsVolumiqueHumide = DataHelper.GetInitializedData(PoidsVolumiqueHumide, "γ", EnumDataType.PoidsVolumique, false);
            PoidsVolumiqueDejauge = DataHelper.GetInitializedData(PoidsVolumiqueDejauge, "γd", EnumDataType.PoidsVolumique, false);
            AngleFrottement = DataHelper.GetInitializedData(AngleFrottement, "φ", EnumDataType.Angle, false);
            Cohesion = DataHelper.GetInitializedData(Cohesion, "c", EnumDataType.Cohesion, false);
            IncrementCohesion = DataHelper.GetInitializedData(IncrementCohesion, "dc", EnumDataType.IncrementCohesion, false);
            ObliquiteContrainteButee = DataHelper.GetInitializedData(ObliquiteContrainteButee, "δp/φ", EnumDataType.SansUnite, false);
            ObliquiteContraintePoussee = DataHelper.GetInitializedData(ObliquiteContraintePoussee, "δa/φ", EnumDataType.SansUnite, false);
            CoefficientPousseeTerreRepos = DataHelper.GetInitializedData(CoefficientPousseeTerreRepos, "k0", EnumDataType.SansUnite, false);
            CoefficientDecompression = DataHelper.GetInitializedData(CoefficientDecompression, "kd", EnumDataType.SansUnite, false);
            CoefficientRecompression = DataHelper.GetInitializedData(CoefficientRecompression, "kr", EnumDataType.SansUnite, false);
            CoefficientPousseeActiveHorizontale = DataHelper.GetInitializedData(CoefficientPousseeActiveHorizontale, "kaγ", EnumDataType.SansUnite, false);
            CoefficientPousseePassiveHorizontale = DataHelper.GetInitializedData(CoefficientPousseePassiveHorizontale, "kpγ", EnumDataType.SansUnite, false);
            CoefficientPousseeAppliqueCohesion = DataHelper.GetInitializedData(CoefficientPousseeAppliqueCohesion, "kac", EnumDataType.SansUnite, false);
            CoefficientButeeAppliqueCohesion = DataHelper.GetInitializedData(CoefficientButeeAppliqueCohesion, "kpc", EnumDataType.SansUnite, false);
            CoefficientReactionHorizontal = DataHelper.GetInitializedData(CoefficientReactionHorizontal, "kh", EnumDataType.CoefficientReaction, true);
            IncrementCoefficientReactionHorizontalProf = DataHelper.GetInitializedData(IncrementCoefficientReactionHorizontalProf, "dkh", EnumDataType.IncrementCoefficientReaction, true);
            CoefficientPousseeMinimale = DataHelper.GetInitializedData(CoefficientPousseeMinimale, "ka,min", EnumDataType.SansUnite, false);
            PressionLimite = DataHelper.GetInitializedData(PressionLimite, "pmax", EnumDataType.Pression, true);
            CoefficientReactionVertical = DataHelper.GetInitializedData(CoefficientReactionVertical, "kv,radier", EnumDataType.CoefficientReaction, true);
            
            // Only the last four members get a fallback, and only when the helper leaves them
            // void. The fallbacks match those written by DesactiveParametreAvances, except kq,
            // which that method does not touch.
            if (DataHelper.IsNullOrVoid(CoefficientReactionVertical))
            {
                CoefficientReactionVertical.Value = 0;
            }

            PressionLimiteVerticale = DataHelper.GetInitializedData(PressionLimiteVerticale, "pl", EnumDataType.Pression, false);
            
            if (DataHelper.IsNullOrVoid(PressionLimiteVerticale))
            {
                PressionLimiteVerticale.Value = 1E+10;
            }

            RaideurPointe = DataHelper.GetInitializedData(RaideurPointe, "kq", EnumDataType.Raideur, true);
           
            if (DataHelper.IsNullOrVoid(RaideurPointe))
            {
                RaideurPointe.Value = 1E+06;
            }

            ChargeLimitePointe = DataHelper.GetInitializedData(ChargeLimitePointe, "qb", EnumDataType.PoidsSurfacique, false);
            
            if (DataHelper.IsNullOrVoid(ChargeLimitePointe))
            {
                ChargeLimitePointe.Value = 1E+10;
            }
        }

        /// <summary>
        /// Only the top level is transposed against refValue; every other member is left unchanged.
        /// </summary>
        public void Transpose(double refValue)
        {
            NiveauToitCouche.Transpose(refValue);           
        }

        /// <summary>
        /// Reads one line of the legacy format, where the keyword decides which members take which
        /// parameter positions. Call it once per line: whatever the keyword, even an unknown one,
        /// pmax and ka,min are reset to their defaults at the end.
        /// </summary>
        public void InitFromOldFileDataLine(IDataLineDescriptor oLine)
        {
            switch (oLine.MotCle)
            {
                case "COUCHE":
                    // Position 6 of a COUCHE line is not read.
                    NiveauToitCouche.Value = oLine.ParametreValueConverted(1, EnumDataType.DistanceCote);
                    AngleFrottement.Value = oLine.ParametreValueConverted(2, EnumDataType.Angle);
                    Cohesion.Value = oLine.ParametreValueConverted(3, EnumDataType.Cohesion);
                    PoidsVolumiqueDejauge.Value = oLine.ParametreValueConverted(4, EnumDataType.PoidsVolumique);
                    PoidsVolumiqueHumide.Value = oLine.ParametreValueConverted(5, EnumDataType.PoidsVolumique);
                    CoefficientReactionHorizontal.Value = oLine.ParametreValueConverted(7, EnumDataType.CoefficientReaction);
                    IncrementCoefficientReactionHorizontalProf.Value = oLine.ParametreValueConverted(8, EnumDataType.IncrementCoefficientReaction);
                    ObliquiteContraintePoussee.Value = oLine.ParametreValueConverted(9, EnumDataType.SansUnite);
                    ObliquiteContrainteButee.Value = oLine.ParametreValueConverted(10, EnumDataType.SansUnite);
                    break;
                // A COEFF line sets kd and kr from their own positions, so they need not equal k0.
                case "COEFF":
                    CoefficientPousseeActiveHorizontale.Value = oLine.ParametreValueConverted(1, EnumDataType.SansUnite);
                    CoefficientPousseePassiveHorizontale.Value = oLine.ParametreValueConverted(2, EnumDataType.SansUnite);
                    CoefficientPousseeAppliqueCohesion.Value = oLine.ParametreValueConverted(3, EnumDataType.SansUnite);
                    CoefficientButeeAppliqueCohesion.Value = oLine.ParametreValueConverted(4, EnumDataType.SansUnite);
                    CoefficientPousseeTerreRepos.Value = oLine.ParametreValueConverted(5, EnumDataType.SansUnite);
                    CoefficientDecompression.Value = oLine.ParametreValueConverted(6, EnumDataType.SansUnite);
                    CoefficientRecompression.Value = oLine.ParametreValueConverted(7, EnumDataType.SansUnite);
                    break;
                case "VARIATION":
                    IncrementCohesion.Value = oLine.ParametreValueConverted(1, EnumDataType.IncrementCohesion);
                    break;
                case "NOM":
                    // The name comes from ParametresConcat, not from a single position.
                    Nom = oLine.ParametresConcat();
                    break;
                default:
                    break;
            }

            PressionLimite.Value = PRESSION_LIMITE_DEF_VALUE;
            CoefficientPousseeMinimale.Value = KA_MIN_DEF_VALUE;         
        }

        /// <summary>
        /// Builds a layer from raw numbers after the parameterless constructor has run. These
        /// assignments overwrite its defaults, so kd and kr take the given values instead of
        /// following k0. dpphi goes to the butée obliquity and daphi to the poussée one; the
        /// vertical, kq and qb values keep their defaults.
        /// </summary>
        public Soil(double zt, double y, double yd, double phi, double c, double dc, double dpphi, double daphi, double k0, double kd, double kr, double kay, double kpy, double kac
            , double kpc, double kh, double dkh, double kamin, double pmax) : this()
        {
            NiveauToitCouche.Value = zt;
            PoidsVolumiqueHumide.Value = y;
            PoidsVolumiqueDejauge.Value = yd;
            AngleFrottement.Value = phi;
            Cohesion.Value = c;
            IncrementCohesion.Value = dc;
            ObliquiteContrainteButee.Value = dpphi;
            ObliquiteContraintePoussee.Value = daphi;
            CoefficientPousseeTerreRepos.Value = k0;
            CoefficientDecompression.Value = kd;
            CoefficientRecompression.Value = kr;
            CoefficientPousseeActiveHorizontale.Value = kay;
            CoefficientPousseePassiveHorizontale.Value = kpy;
            CoefficientPousseeAppliqueCohesion.Value = kac;
            CoefficientButeeAppliqueCohesion.Value = kpc;
            CoefficientReactionHorizontal.Value = kh;
            IncrementCoefficientReactionHorizontalProf.Value = dkh;
            PressionLimite.Value = pmax;
            CoefficientPousseeMinimale.Value = kamin;           
        }

        /// <summary>
        /// Copies values into this layer's existing Data members. Identifiant, Numero,
        /// ErrorMessages and DesignValues stay as they are. Unit weights are always copied;
        /// copieNiveau controls the top level, and copieCoefficients controls every other Data
        /// value.
        /// </summary>
        public void CopyFrom(Soil source, bool copieNiveau = true, bool copieCoefficients = true)
        {
            Nom = source.Nom;
            // Goes through Couleur, which rewrites RgbCouleur via the OLE conversion.
            Couleur = source.Couleur;
            IsInRemblai = source.IsInRemblai;
            IsModified = source.IsModified;
            ParamAvances = source.ParamAvances;
            DecollementPiedInterdit = source.DecollementPiedInterdit;
            Behavior = source.Behavior;

            if (copieNiveau)
            {
                NiveauToitCouche.CopyFrom(source.NiveauToitCouche);
            }

            // Both unit weights are copied whatever the flags say.
            PoidsVolumiqueHumide.CopyFrom(source.PoidsVolumiqueHumide);
            PoidsVolumiqueDejauge.CopyFrom(source.PoidsVolumiqueDejauge);

            if (copieCoefficients)
            {
                AngleFrottement.CopyFrom(source.AngleFrottement);
                Cohesion.CopyFrom(source.Cohesion);
                IncrementCohesion.CopyFrom(source.IncrementCohesion);
                ObliquiteContrainteButee.CopyFrom(source.ObliquiteContrainteButee);
                ObliquiteContraintePoussee.CopyFrom(source.ObliquiteContraintePoussee);
                CoefficientPousseeTerreRepos.CopyFrom(source.CoefficientPousseeTerreRepos);
                CoefficientDecompression.CopyFrom(source.CoefficientDecompression);
                CoefficientRecompression.CopyFrom(source.CoefficientRecompression);
                CoefficientPousseeActiveHorizontale.CopyFrom(source.CoefficientPousseeActiveHorizontale);
                CoefficientPousseePassiveHorizontale.CopyFrom(source.CoefficientPousseePassiveHorizontale);
                CoefficientPousseeAppliqueCohesion.CopyFrom(source.CoefficientPousseeAppliqueCohesion);
                CoefficientButeeAppliqueCohesion.CopyFrom(source.CoefficientButeeAppliqueCohesion);
                CoefficientReactionHorizontal.CopyFrom(source.CoefficientReactionHorizontal);
                IncrementCoefficientReactionHorizontalProf.CopyFrom(source.IncrementCoefficientReactionHorizontalProf);
                PressionLimite.CopyFrom(source.PressionLimite);
                CoefficientPousseeMinimale.CopyFrom(source.CoefficientPousseeMinimale);
                CoefficientReactionVertical.CopyFrom(source.CoefficientReactionVertical);
                PressionLimiteVerticale.CopyFrom(source.PressionLimiteVerticale);
                RaideurPointe.CopyFrom(source.RaideurPointe);
                ChargeLimitePointe.CopyFrom(source.ChargeLimitePointe);
            }

            // Assistants are copied into new instances, so the two layers do not share them. A
            // null source assistant clears this layer's assistant.
            if (source.AssistantCoefficientPousseeTerreRepos != null)
            {
                AssistantCoefficientPousseeTerreRepos = new AssistantCoefficientPousseeTerresRepos();
                AssistantCoefficientPousseeTerreRepos.CopyFrom(source.AssistantCoefficientPousseeTerreRepos);
            }
            else
            {
                AssistantCoefficientPousseeTerreRepos = null;
            }

            if (source.AssistantKacKpc != null)
            {
                AssistantKacKpc = new AssistantKacKpc();
                AssistantKacKpc.CopyFrom(source.AssistantKacKpc);
            }
            else
            {
                AssistantKacKpc = null;
            }

            if (source.AssistantCoefficientReaction != null)
            {
                AssistantCoefficientReaction = new AssistantCoefficientReaction();
                AssistantCoefficientReaction.CopyFrom(source.AssistantCoefficientReaction);
            }
            else
            {
                AssistantCoefficientReaction = null;
            }

            // A null source AssistantKayKpy leaves this layer's own instance in place instead of
            // clearing it, which keeps it non-null.
            if (source.AssistantKayKpy != null)
            {
                AssistantKayKpy = new AssistantKayKpy();
                AssistantKayKpy.CopyFrom(source.AssistantKayKpy);
            }
        }

        /// <summary>
        /// Restores the advanced values to the defaults that CheckIntegrity compares against.
        /// Example: with k0 = 0.5, kd and kr become 0.5, and a later check leaves ParamAvances off
        /// until one of these values is edited. If k0 is void, kd and kr are left as they are.
        /// </summary>
        public void DesactiveParametreAvances()
        {
            ParamAvances = false;

            if (!DataHelper.IsNullOrVoid(CoefficientPousseeTerreRepos))
            {
                CoefficientDecompression.Value = CoefficientPousseeTerreRepos.Value;
                CoefficientRecompression.Value = CoefficientPousseeTerreRepos.Value;
            }

            IncrementCohesion.Value = 0;
            IncrementCoefficientReactionHorizontalProf.Value = 0;
            CoefficientPousseeMinimale.Value = KA_MIN_DEF_VALUE;
            PressionLimite.Value = PRESSION_LIMITE_DEF_VALUE;
            CoefficientReactionVertical.Value = 0;
            PressionLimiteVerticale.Value = 1E+10;
            ChargeLimitePointe.Value = 1E+10;           
        }

        /// <summary>
        /// Validates the layer and writes the checked values back. Every check runs even after a
        /// failure, so all messages are gathered; the result is false if any required value is
        /// void, out of range or in conflict. couchesSol supplies the other layers for the
        /// duplicate-level test, and checkNiveau false skips the level entirely.
        /// </summary>
        public bool CheckIntegrity(Project project, List<Soil> couchesSol = null, bool checkNiveau = true)
        {
            // Rebuilds any member that is null, so the checks below can dereference each one.
            // Clearing ErrorMessages drops the results of the previous run.
            InitDataMembers();
            ErrorMessages.Clear();
            bool res = true;

            // Without ELU checks, only drained behaviour is allowed.
            if (!project.ProjectOptions.EffectuerVerificationsELU)
            {
                Behavior = EnumSoilBehavior.Drained;
            }

            #region Vérification de la conformité des données utilisées
            // The checked φ is computed before the branch, but it is only used on the drained or
            // AMRetain path.
            Data angleFrottementChecked = DataHelper.CheckDataFormat(AngleFrottement, ErrorMessages);

            if (Configuration.ProgramName == Configuration.EnumProgram.AMRetain || Behavior == EnumSoilBehavior.Drained)
            {
                if (!DataHelper.IsNullOrVoid(angleFrottementChecked))
                {
                    AngleFrottement.CopyFrom(angleFrottementChecked);
                }
                else
                {
                    res = false;
                }
            }
            else if (AngleFrottement.Value != 0.01)
            {
                // Comportement non drainé : l'angle de frottement est fixé à une valeur minimale
                ResetCoefficientsFromPhi();
                // The reset runs only while φ differs from 0.01, so checking an undrained layer
                // again keeps its coefficients. φ's own messages are cleared because the typed
                // value no longer applies.
                AngleFrottement.Value = 0.01;
                AngleFrottement.ErrorMessages.Clear();
            }

            // Each call returns the checked form of a member. The local names do not always match
            // their member: coefDecompressionChecked holds IncrementCohesion, k0Checked holds
            // CoefficientDecompression, and kData holds k0.
            Data cohesionChecked = DataHelper.CheckDataFormat(Cohesion, ErrorMessages);
            Data deltaAPhiChecked = DataHelper.CheckDataFormat(ObliquiteContraintePoussee, ErrorMessages);
            Data deltaPPhiChecked = DataHelper.CheckDataFormat(ObliquiteContrainteButee, ErrorMessages);
            Data coefDecompressionChecked = DataHelper.CheckDataFormat(IncrementCohesion, ErrorMessages);
            Data dkhChecked = DataHelper.CheckDataFormat(IncrementCoefficientReactionHorizontalProf, ErrorMessages);
            Data gamma = DataHelper.CheckDataFormat(PoidsVolumiqueHumide, ErrorMessages);
            Data gammadech = DataHelper.CheckDataFormat(PoidsVolumiqueDejauge, ErrorMessages);
            Data kacChecked = DataHelper.CheckDataFormat(CoefficientPousseeAppliqueCohesion, ErrorMessages);
            Data kayChecked = DataHelper.CheckDataFormat(CoefficientPousseeActiveHorizontale, ErrorMessages);
            Data k0Checked = DataHelper.CheckDataFormat(CoefficientDecompression, ErrorMessages);
            Data kdelta = DataHelper.CheckDataFormat(CoefficientReactionHorizontal, ErrorMessages);
            Data kData = DataHelper.CheckDataFormat(CoefficientPousseeTerreRepos, ErrorMessages);
            Data kpcChecked = DataHelper.CheckDataFormat(CoefficientButeeAppliqueCohesion, ErrorMessages);
            Data kpyChecked = DataHelper.CheckDataFormat(CoefficientPousseePassiveHorizontale, ErrorMessages);
            Data krData = DataHelper.CheckDataFormat(CoefficientRecompression, ErrorMessages);
            Data kamin = DataHelper.CheckDataFormat(CoefficientPousseeMinimale, ErrorMessages);
            Data pmaxChecked = DataHelper.CheckDataFormat(PressionLimite, ErrorMessages);
            Data krad = DataHelper.CheckDataFormat(CoefficientReactionVertical, ErrorMessages);
            Data plChecked = DataHelper.CheckDataFormat(PressionLimiteVerticale, ErrorMessages);
            Data kqChecked = DataHelper.CheckDataFormat(RaideurPointe, ErrorMessages);
            Data qbChecked = DataHelper.CheckDataFormat(ChargeLimitePointe, ErrorMessages);
            #endregion

            #region Validation des données contextuelles de la couche
            // Validation de l'utilisation des données avancées
            if (!ParamAvances)
            {
                // Can only switch ParamAvances on, never off. Example: a layer with dc = 2, or
                // with kd different from k0, becomes advanced. These comparisons use the current
                // Values, before the checked copies below are written back.
                ParamAvances = IncrementCohesion.Value != 0 ||
                    IncrementCoefficientReactionHorizontalProf.Value != 0 ||
                    CoefficientRecompression.Value != CoefficientPousseeTerreRepos.Value ||
                    CoefficientDecompression.Value != CoefficientPousseeTerreRepos.Value ||
                    PressionLimite.Value != PRESSION_LIMITE_DEF_VALUE ||
                    CoefficientPousseeMinimale.Value != KA_MIN_DEF_VALUE ||
                    PressionLimiteVerticale.Value != 1E+10 ||
                    ChargeLimitePointe.Value != 1E+10 ||
                    CoefficientReactionVertical.Value != 0;
            }

            // Validation du nom
            if (string.IsNullOrEmpty(Nom))
            {
                // An empty name fails the check without adding a message here.
                res = false;
            }

            // Validation du niveau
            if (checkNiveau)
            {
                // The level is validated only on request, and only a non-void checked level is
                // compared with the other layers and the project.
                Data niveauChecked = DataHelper.CheckDataFormat(NiveauToitCouche, ErrorMessages);
            
                if (!DataHelper.IsNullOrVoid(niveauChecked))
                {
                    NiveauToitCouche.CopyFrom(niveauChecked);

                    if (couchesSol != null)
                    {
                        bool flagMemeEtageAuSein = false;

                        foreach (Soil couche in couchesSol)
                        {
                            // A match needs another layer (different Identifiant) with no errors,
                            // a non-void level and exactly the same value. For example, tops at
                            // -3.0 and -3.0 clash, while -3.0 and -3.01 do not.
                            if (!couche.HasError && couche.Identifiant != Identifiant && !couche.NiveauToitCouche.IsVoid && couche.NiveauToitCouche.Value == niveauChecked.Value)
                            {
                                flagMemeEtageAuSein = true;
                                res = false;
                            }
                        }

                        // The message is added once, however many layers share the level.
                        if (flagMemeEtageAuSein)
                        {
                            NiveauToitCouche.ErrorMessages.Add("DefinitionCouchesSolForm.NiveauToitIdentique");
                        }
                    }

                    // The project's own level rule puts its message both on the member and on the
                    // layer.
                    if (!project.CheckNiveau(niveauChecked, out string message))
                    { 
                        NiveauToitCouche.ErrorMessages.Add(message);
                        ErrorMessages.Add(message);
                        res = false;
                    }
                }
                else
                {
                    res = false;
                }
            }

            // From here, each required member gets its checked value back or fails the check. A
            // void result leaves the member as it was.
            if (!DataHelper.IsNullOrVoid(cohesionChecked))
            {
                Cohesion.CopyFrom(cohesionChecked);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(coefDecompressionChecked))
            {
                IncrementCohesion.CopyFrom(coefDecompressionChecked);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(dkhChecked))
            {
                IncrementCoefficientReactionHorizontalProf.CopyFrom(dkhChecked);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(gamma))
            {
                PoidsVolumiqueHumide.CopyFrom(gamma);

                // Zero is rejected along with negative values, so γ = 0 fails.
                if (gamma.Value <= 0)
                {
                    PoidsVolumiqueHumide.ErrorMessages.Add("DefinitionCouchesSolForm.GammaInfZero");
                    ErrorMessages.Add("DefinitionCouchesSolForm.GammaInfZero");
                    res = false;
                }
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(gammadech))
            {
                PoidsVolumiqueDejauge.CopyFrom(gammadech);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(kacChecked))
            {
                CoefficientPousseeAppliqueCohesion.CopyFrom(kacChecked);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(kayChecked))
            {
                CoefficientPousseeActiveHorizontale.CopyFrom(kayChecked);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(kamin))
            {
                CoefficientPousseeMinimale.CopyFrom(kamin);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(k0Checked))
            {
                CoefficientDecompression.CopyFrom(k0Checked);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(kdelta))
            {
                CoefficientReactionHorizontal.CopyFrom(kdelta);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(kData))
            {
                CoefficientPousseeTerreRepos.CopyFrom(kData);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(kpcChecked))
            {
                CoefficientButeeAppliqueCohesion.CopyFrom(kpcChecked);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(kpyChecked))
            {
                CoefficientPousseePassiveHorizontale.CopyFrom(kpyChecked);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(krData))
            {
                CoefficientRecompression.CopyFrom(krData);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(pmaxChecked))
            {
                PressionLimite.CopyFrom(pmaxChecked);
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(deltaAPhiChecked))
            {
                ObliquiteContraintePoussee.CopyFrom(deltaAPhiChecked);

                // δa/φ must lie within [-1, 1]: 1.2 fails, while -1 and 1 pass. The value is
                // copied back before the range test, so an out-of-range entry stays visible with
                // its error.
                if (deltaAPhiChecked.Value < -1 || deltaAPhiChecked.Value > 1)
                {
                    ObliquiteContraintePoussee.ErrorMessages.Add("DefinitionCouchesSolForm.DeltaAPhiHorsLimite");
                    ErrorMessages.Add("DefinitionCouchesSolForm.DeltaAPhiHorsLimite");
                    res = false;
                }
            }
            else
            {
                res = false;
            }

            if (!DataHelper.IsNullOrVoid(deltaPPhiChecked))
            {
                ObliquiteContrainteButee.CopyFrom(deltaPPhiChecked);

                // The same [-1, 1] range applies to δp/φ.
                if (deltaPPhiChecked.Value < -1 || deltaPPhiChecked.Value > 1)
                {
                    ObliquiteContrainteButee.ErrorMessages.Add("DefinitionCouchesSolForm.DeltaPPhiHorsLimite");
                    ErrorMessages.Add("DefinitionCouchesSolForm.DeltaPPhiHorsLimite");
                    res = false;
                }
            }
            else
            {
                res = false;
            }

            // The vertical reaction, pl, kq and qb are optional: a void result keeps the current
            // value and does not fail the check.
            if (!DataHelper.IsNullOrVoid(krad))
            {
                CoefficientReactionVertical.CopyFrom(krad);
            }

            if (!DataHelper.IsNullOrVoid(plChecked))
            {
                PressionLimiteVerticale.CopyFrom(plChecked);
            }

            if (!DataHelper.IsNullOrVoid(kqChecked))
            {
                RaideurPointe.CopyFrom(kqChecked);
            }

            if (!DataHelper.IsNullOrVoid(qbChecked))
            {
                ChargeLimitePointe.CopyFrom(qbChecked);
            }

            // An assistant whose result no longer matches the displayed coefficient is dropped,
            // because the value was changed by hand. kac and kpc share one assistant, so a
            // mismatch on either one drops it. When the assistant is already null, setting it to
            // null again changes nothing.
            if (CoefficientPousseeAppliqueCohesion.DisplayValue != AssistantKacKpc?.Kac?.DisplayValue)
            {
                AssistantKacKpc = null;
            }

            if (CoefficientButeeAppliqueCohesion.DisplayValue != AssistantKacKpc?.Kpc?.DisplayValue)
            {
                AssistantKacKpc = null;
            }

            // AssistantKayKpy is kept but deselected for Ka or Kp, which stops
            // GetAllLinesToPrintWizard from printing that line.
            if (CoefficientPousseeActiveHorizontale.DisplayValue != AssistantKayKpy?.LastCalculatedKa?.DisplayValue)
            {
                AssistantKayKpy.SelectedAssistantKa = AssistantKayKpy.EnumAssistantKayKpy.Aucun;
            }

            if (CoefficientPousseePassiveHorizontale.DisplayValue != AssistantKayKpy?.LastCalculatedKp?.DisplayValue)
            {
                AssistantKayKpy.SelectedAssistantKp = AssistantKayKpy.EnumAssistantKayKpy.Aucun;
            }

            if (CoefficientPousseeTerreRepos.DisplayValue != AssistantCoefficientPousseeTerreRepos?.CoefficientPousseeTerresRepos?.DisplayValue)
            {
                AssistantCoefficientPousseeTerreRepos = null;
            }

            if (CoefficientReactionHorizontal.DisplayValue != AssistantCoefficientReaction?.CoefficientReaction?.DisplayValue)
            {
                AssistantCoefficientReaction = null;
            }
            #endregion

            return res;
        }

        /// <summary>
        /// Compare les données de deux couches de sol par leurs niveaux de toits, dans le cas où les deux couches de sol sont nulles les retourne égales
        /// </summary>
        /// <param name="sol1">La premère couche de sol</param>
        /// <param name="sol2">La deuxième couche de sol</param>
        /// <returns>0 si sol1 égal sol2, -1 si sol1 n'est pas en dessous de sol2, 1 si sol1 est en dessous de sol2.</returns>
        public static int CompareSoilDataByNiveauToit(Project project, Soil sol1, Soil sol2)
        {
            // A null layer sorts after a non-null one: (x, null) gives -1 and (null, x) gives 1.
            if (sol1 == null && sol2 == null)
            {
                return 0;
            }
            else if (sol1 == null || sol2 == null)
            {
                if (sol1 != null)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            // In the same way, a layer with a void level sorts after one that has a level.
            if (DataHelper.IsNullOrVoid(sol1.NiveauToitCouche) && DataHelper.IsNullOrVoid(sol2.NiveauToitCouche))
            {
                return 0;
            }
            else if (DataHelper.IsNullOrVoid(sol1.NiveauToitCouche) || DataHelper.IsNullOrVoid(sol2.NiveauToitCouche))
            {
                if (!DataHelper.IsNullOrVoid(sol1.NiveauToitCouche))
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            // A shared Data instance compares equal without asking the helper. project is only
            // read after this point, so null layers never need it.
            if (object.ReferenceEquals(sol1.NiveauToitCouche, sol2.NiveauToitCouche))
            {
                return 0;
            }
            else if (!SoilHelper.Point1EstEnDessousDePoint2(sol1.NiveauToitCouche, sol2.NiveauToitCouche, project.ProjectOptions.TypeProjetCotesProfondeurs))
            {
                // The helper did not report sol1 under sol2. The result is -1 if it reports sol2
                // under sol1, and 0 if it reports neither, as with equal levels. The project
                // option passed to the helper decides how levels are compared.
                return SoilHelper.Point1EstEnDessousDePoint2(sol2.NiveauToitCouche, sol1.NiveauToitCouche, project.ProjectOptions.TypeProjetCotesProfondeurs) ? -1 : 0;
            }

            // The helper reported sol1 under sol2.
            return 1;
        }

        /// <summary>
        /// Clears the typed text of k0, Ka, Kp, kd and kr and drops the k0 assistant. The cohesion
        /// coefficients are cleared too, but only when c is non-zero.
        /// </summary>
        public void ResetCoefficientsFromPhi()
        {
            CoefficientPousseeTerreRepos.SaveInputValue(string.Empty);
            CoefficientPousseeActiveHorizontale.SaveInputValue(string.Empty);
            CoefficientPousseePassiveHorizontale.SaveInputValue(string.Empty);
            CoefficientDecompression.SaveInputValue(string.Empty);
            CoefficientRecompression.SaveInputValue(string.Empty);
            AssistantCoefficientPousseeTerreRepos = null;
            // Replaced with a fresh instance rather than null, because other methods dereference
            // it without checking.
            AssistantKayKpy = new AssistantKayKpy();

            if (Cohesion.Value != 0)
            {
                ResetCoefficientsFromC();
            }
        }

        /// <summary>
        /// Only Ka and Kp are cleared here; k0, kd and kr are kept.
        /// </summary>
        public void ResetCoefficientsFromDaDp()
        {
            CoefficientPousseeActiveHorizontale.SaveInputValue(string.Empty);
            CoefficientPousseePassiveHorizontale.SaveInputValue(string.Empty);
            AssistantKayKpy = new AssistantKayKpy();

            if (Cohesion.Value != 0)
            {
                ResetCoefficientsFromC();
            }
        }

        /// <summary>
        /// Clears kac and kpc together with their shared assistant.
        /// </summary>
        public void ResetCoefficientsFromC()
        {
            CoefficientPousseeAppliqueCohesion.SaveInputValue(string.Empty);
            CoefficientButeeAppliqueCohesion.SaveInputValue(string.Empty);
            AssistantKacKpc = null;
        }

        /// <summary>
        /// Clears kh and the assistant that computed it; dkh is left as is.
        /// </summary>
        public void ResetCoefficientReaction()
        {
            CoefficientReactionHorizontal.SaveInputValue(string.Empty);
            AssistantCoefficientReaction = null;
        }

        /// <summary>
        /// True when a layer with the same Identifiant is in the list, even if its values differ.
        /// </summary>
        public static bool IsSolInListSols(Soil searchedSoil, IEnumerable<Soil> list)
        {
            return GetSolInListSols(searchedSoil, list) != null;
        }

        /// <summary>
        /// Returns the first layer whose Identifiant matches, or null. A null list throws, and a
        /// null searchedSoil throws as soon as the list has an element.
        /// </summary>
        public static Soil GetSolInListSols(Soil searchedSoil, IEnumerable<Soil> list)
        {
            foreach (Soil coucheUsed in list)
            {
                if (coucheUsed.Identifiant == searchedSoil.Identifiant)
                {
                    return coucheUsed;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects one print line per assistant that is set, in the order k0, Ka, Kp, kac/kpc, kh.
        /// AssistantKacKpc adds two lines, one called with true and one with false.
        /// </summary>
        public List<LineToPrintWizard> GetAllLinesToPrintWizard(string libelleAction, IKeriselAbsiReader reader)
        {
            List<LineToPrintWizard> res = new List<LineToPrintWizard>();

            if (AssistantCoefficientPousseeTerreRepos != null)
            {
                res.Add(AssistantCoefficientPousseeTerreRepos.GetLineToPrintWizard(libelleAction, Nom));
            }

            // Ka and Kp are printed only while their selection is not Aucun; CheckIntegrity resets
            // the selection when the value was edited.
            if (AssistantKayKpy.SelectedAssistantKa != AssistantKayKpy.EnumAssistantKayKpy.Aucun)
            {
                res.Add(AssistantKayKpy.GetLineToPrintWizard(AssistantCoulomb.EnumAssistantCoulombType.Poussee, AssistantKayKpy.SelectedAssistantKa, libelleAction, Nom, reader));
            }

            if (AssistantKayKpy.SelectedAssistantKp != AssistantKayKpy.EnumAssistantKayKpy.Aucun)
            {
                res.Add(AssistantKayKpy.GetLineToPrintWizard(AssistantCoulomb.EnumAssistantCoulombType.Butee, AssistantKayKpy.SelectedAssistantKp, libelleAction, Nom, reader));
            }

            if (AssistantKacKpc != null)
            {
                res.Add(AssistantKacKpc.GetLineToPrintWizard(true, libelleAction, Nom));
            }

            if (AssistantKacKpc != null)
            {
                res.Add(AssistantKacKpc.GetLineToPrintWizard(false, libelleAction, Nom));
            }

            if (AssistantCoefficientReaction != null)
            {
                res.Add(AssistantCoefficientReaction.GetLineToPrintWizard(libelleAction, Nom));
            }

            return res;
        }

        /// <summary>
        /// Returns an empty string for any other choice. ParamSol builds several lines separated by
        /// newline characters, with localized labels and the behaviour text.
        /// </summary>
        public string GetLabelToDraw(DrawingSettings.DrawingSettings.EnumDataToDraw dataToDraw)
        {
            string result = "";

            switch (dataToDraw)
            {
                case DrawingSettings.DrawingSettings.EnumDataToDraw.Cote:
                    result += NiveauToitCouche.DisplayValueAndUnit;
                    break;
                case DrawingSettings.DrawingSettings.EnumDataToDraw.Nom:
                    result += Nom;
                    break;
                case DrawingSettings.DrawingSettings.EnumDataToDraw.ParamSol:
                    result += $"{Project.Localizer["KreaPrintSynthPhas.ActionRedefinitionCouchesSols.Soil.PoidsVolumiqueHumide", LocalizedGroup.Controls]}={PoidsVolumiqueHumide.DisplayValueAndUnit}" +
                              $"\n{Project.Localizer["KreaPrintSynthPhas.ActionRedefinitionCouchesSols.Soil.PoidsVolumiqueDejauge", LocalizedGroup.Controls]}={PoidsVolumiqueDejauge.DisplayValueAndUnit}" +
                              $"\n{Behavior.LocalizedString()}" +
                              $"\n{Project.Localizer["KreaPrintSynthPhas.ActionRedefinitionCouchesSols.Soil.AngleFrottement", LocalizedGroup.Controls]}={AngleFrottement.DisplayValueAndUnit}" +
                              $"\n{Project.Localizer["KreaPrintSynthPhas.ActionRedefinitionCouchesSols.Soil.Cohesion", LocalizedGroup.Controls]}={Cohesion.DisplayValueAndUnit}";
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Fills coefficients from φ, δ/φ and c through the assistants. k0 is recomputed only when
        /// allowChangek0 is true and the layer is drained; kd and kr then follow k0 for any drained
        /// layer.
        /// </summary>
        public void AutomaticWizard(bool allowChangek0, IKeriselAbsiReader reader)
        {
            if (allowChangek0 && Behavior == EnumSoilBehavior.Drained)
            {
                AssistantCoefficientPousseeTerreRepos = new AssistantCoefficientPousseeTerresRepos(AngleFrottement);
                CoefficientPousseeTerreRepos.Value = AssistantCoefficientPousseeTerreRepos.CoefficientPousseeTerresRepos.Value;
            }

            if (Behavior == EnumSoilBehavior.Drained)
            {
                CoefficientDecompression.Value = CoefficientPousseeTerreRepos.Value;
                CoefficientRecompression.Value = CoefficientPousseeTerreRepos.Value;
            }

            // Without cohesion, kac and kpc are set to zero and any previous AssistantKacKpc is
            // kept. Otherwise a new assistant supplies both values.
            if (DataHelper.IsNullOrVoid(Cohesion) || Cohesion.Value == 0)
            {
                CoefficientPousseeAppliqueCohesion.Value = 0;
                CoefficientButeeAppliqueCohesion.Value = 0;
            }
            else
            {
                AssistantKacKpc = new AssistantKacKpc(AngleFrottement, ObliquiteContraintePoussee, ObliquiteContrainteButee);
                CoefficientPousseeAppliqueCohesion.Value = AssistantKacKpc.Kac.Value;
                CoefficientButeeAppliqueCohesion.Value = AssistantKacKpc.Kpc.Value;
            }

            // Ka and Kp always come from the KeriselAbsi assistant with default settings, and both
            // selections are set so the print lines include them. reader is passed to KpNew and
            // KaNew, which compute the values.
            AssistantKayKpy.AssistantKeriselAbsi.AssistantKa.SetDefautValuesForAutomaticWizard(AngleFrottement, ObliquiteContraintePoussee);
            AssistantKayKpy.AssistantKeriselAbsi.AssistantKp.SetDefautValuesForAutomaticWizard(AngleFrottement, ObliquiteContrainteButee);
            AssistantKayKpy.SelectedAssistantKa = AssistantKayKpy.EnumAssistantKayKpy.KeriselAbsi;
            AssistantKayKpy.SelectedAssistantKp = AssistantKayKpy.EnumAssistantKayKpy.KeriselAbsi;
            CoefficientPousseePassiveHorizontale.Value = AssistantKayKpy.KpNew(reader).Value;
            CoefficientPousseeActiveHorizontale.Value = AssistantKayKpy.KaNew(reader).Value;
        }
    }
}
