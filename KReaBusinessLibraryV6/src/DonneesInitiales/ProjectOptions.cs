/*
 * Holds the calculation settings of one project and is serialized with it by XmlSerializer. The
 * abstract base is created only through its single-wall or double-wall subclass, and both are
 * registered with XmlInclude so that the serializer writes and reads the concrete type. The
 * protected constructor assigns defaults from the constants block, so objects built for
 * deserialization keep a defined value for any element missing from the file. Partial factors are
 * read through PartialCoefs, which converts the legacy CoefficientsPartiels property on first
 * access and caches the program-supplied set for the selected standard. OnNeedSaveTo forwards to
 * the sinks, and OnDies detaches them.
 */
using System;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.CasDeCharges;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels;
using KReaBusinessLibraryV6.Validation;
using KReaBusinessLibraryV6.Helpers;
using KReaBusinessLibraryV6.Localization;
using EnumModeGradient = KReaBusinessLibraryV6.Actions.Obsoletes.ActionGradientHydraulique.EnumModeGradient;

namespace KReaBusinessLibraryV6.DonneesInitiales
{

    [XmlInclude(typeof(ProjectOptionsSimpleEcran))]
    [XmlInclude(typeof(ProjectOptionsDoubleEcran))]
    public abstract class ProjectOptions : IEventSource<ProjectOptions>, IPartialFactorsOptions
    {
        #region Constants

        /// <summary>
        /// Default values read by the protected constructor and also exposed as public constants.
        /// </summary>
        public const double RaideurLiaisonsParfaitesDefaultValue = 1e10;
        public const double PoidsVolumiqueEauDefaultValue = 10;
        public const double NbIterationParPhaseDefaultValue = 100;
        public const double PasCalculDefaultValue = 0.2;
        public const double TolerenceIterationDefaultValue = 0.0001;
        public const double BalayageChampsDefaultValue = 18;
        public const double InclinaisonChampsDefaultValue = 0.0001;
        public const double PrecisionGeometrieDefaultValue = 0.001;
        public const double PrecisionGeometrie3DDefaultValue = 0.01;
        public const double PasBalayageDefaultValue = 5;
        public const double NombreDecoupDefaultValue = 100;

        #endregion Constants

        #region Variables

        private ProgramCoefficientsPartiels.EnumCoefficientsPartiels _selectedPartialCoef;
        private CoefficientsPartiels _currentPartialCoef;
        private ActionOptionKranz.EnumMethodeCalculKranz _methodeCalculKranz;


        #endregion Variables

        #region Properties
        public ActionOptionKranz.EnumMethodeCalculKranz MethodeCalculKranz
        {
            get => _methodeCalculKranz;
            set => _methodeCalculKranz = value;
        }

        public OptionTalusRisberme.EnumMethodeTalusRisberme MethodeTalusRisberme { get; set; }
        public EnumMethodeAncrage MethodeAncrage { get; set; }
        public EnumMethodeAncrage MethodeAncrageTirantAncrage { get; set; } = EnumMethodeAncrage.EnDeuxTemps;
        public EnumMethodeAncrage MethodeAncrageTirantLiaison { get; set; }
        public EnumMethodeAncrage MethodeAncrageButonSimplifie { get; set; }
        public EnumMethodeAncrage MethodeAncrageButon { get; set; }
        public bool AdvancedStructureSettingsEnabled { get; set; } = false;
        public bool UseThermalEffects3D { get; set; }

        public event Action<ProjectOptions> Updated;
        public event Action<ProjectOptions> SaveTo;
        public event Action<ProjectOptions> ShallUnsubscribe;

        public void OnNeedSaveTo(IEventSinkBase mySinkObject)
        {
            // SaveTo has no null check, so a sink must be subscribed before this is called.
            SaveTo(this); // Send event to IEventSinkBase
            Updated?.Invoke(this);
        }

        public void OnDies(IEventSinkBase mySinkObject, Type mySourceType)
        {
            // A null type matches every source. Updated and SaveTo are cleared before
            // ShallUnsubscribe fires so that no later notification reaches the sinks, and
            // ShallUnsubscribe is cleared after its single call.
            if (!(mySourceType == null || mySourceType == GetType()))
            {
                return;
            }

            Updated = null;
            SaveTo = null;
            ShallUnsubscribe?.Invoke(this); // Send unsubscribe to IEventSinkBase
            ShallUnsubscribe = null;
        }

        public EnumModeGradient ModeDeDefinitionGradient { get; set; }
        public EnumTypeProjet TypeProjet { get; set; }
        public string TitreProjet { get; set; }
        public string NumeroAffaire { get; set; }
        public EnumUnitSystem UnitSystem { get; set; }
        public Data PoidsVolumiqueEau { get; set; }
        public Data RaideurLiaisonsParfaites { get; set; }
        public Data RaideurAppuisParfaits { get; set; }
        public EnumTypeProjetCotesProfondeurs TypeProjetCotesProfondeurs { get; set; }
        public bool MomentsSecondOrdre { get; set; }
        public Data NbIterationParPhase { get; set; }
        public Data PasCalcul { get; set; }
        public Data TolerenceConvergence { get; set; }
        public Data PrecisionGeometrie { get; set; }
        public bool MemeEchelleHorizontale { get; set; }
        public EnumProgramLanguage LangueSorties { get; set; }

        /// <summary>
        /// ONLY FOR DESERIALIZATION! Please use the safe property <see cref="PartialCoefs"/>
        /// </summary>
        public CoefficientsPartiels CoefficientsPartiels { get; set; }

        public ProgramCoefficientsPartiels.EnumCoefficientsPartiels SelectedPartialCoef
        {
            get { return _selectedPartialCoef; }
            // Changing the selection drops the cached set, so PartialCoefs rebuilds it for the new
            // standard on its next read; this also happens when the constructor assigns the
            // default.
            set { _currentPartialCoef = null; _selectedPartialCoef = value; }
        }

        public CoefficientsPartiels PersonalizedPartialCoef { get; set; }

        public ProgramCoefficientsPartiels.EnumMethodePonderationResistances MethodePonderationResistance { get; set; }

        /// <summary>
        /// Computed view excluded from XML; the stored state is SelectedPartialCoef,
        /// PersonalizedPartialCoef and MethodePonderationResistance.
        /// </summary>
        [XmlIgnore]
        public CoefficientsPartiels PartialCoefs
        {
            get
            {
                // When a file stored a whole CoefficientsPartiels object, the first read splits it
                // into the standard name, a copied personalized set and the resistance method. It
                // then clears the object so the conversion runs only once, and setting
                // SelectedPartialCoef here also empties the cache.
                if (CoefficientsPartiels != null)
                {
                    //update ProjectOptions to the new format
                    SelectedPartialCoef = CoefficientsPartiels.CoefficientsPartielsName;
                    PersonalizedPartialCoef = new CoefficientsPartiels();
                    PersonalizedPartialCoef.CopyFrom(CoefficientsPartiels);
                    MethodePonderationResistance = CoefficientsPartiels.MethodePonderationResistance;
                    CoefficientsPartiels = null;
                }

                // For a personalized selection the stored object itself is returned, not a copy,
                // so edits by the caller change the project's coefficients. The constructor leaves
                // this object null.
                if (SelectedPartialCoef == ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
                {
                    return PersonalizedPartialCoef;
                }

                // On cache la version des coefficients partiels
                if (_currentPartialCoef != null)
                {
                    return _currentPartialCoef;
                }

                // For a standard selection, a private copy of the program's table for
                // SelectedPartialCoef is built once and reused until the selection changes, so
                // edits to it affect only this project.
                _currentPartialCoef = new CoefficientsPartiels();
                _currentPartialCoef.CopyFrom(ProgramCoefficientsPartiels.Instance.GetCoefficientsPartielsByNormeForCurrentProgram(SelectedPartialCoef));
                return _currentPartialCoef;
            }
        }

        public TableauCombinaisons CombinaisonsDeCharges { get; set; }
        public bool EffectuerVerificationsELU { get; set; }
        /// <summary>
        /// Always reads true; assigned values, including values read from XML, are discarded.
        /// </summary>
        public bool PriseEnCompteScellement { get => true; set { } }
        public Data NombreDecoupage { get; set; }
        public Data PasDeBalayageKranz { get; set; }
        public bool AfficherValCaractElu { get; set; }
        public bool CalculateSLSPhaseAccidental { get; set; }
        public bool CalculateSLSPhaseSeismic { get; set; }
        public Data BalayageChamps { get; set; }
        public Data InclinaisonChamps { get; set; }

        #endregion Properties

        #region Constructors and initializing

        /// <summary>
        /// Runs before either subclass constructor and before XmlSerializer fills the properties,
        /// so every option assigned here has a value even when a file lacks it.
        /// </summary>
        protected ProjectOptions()
        {
            // Init default value!
            this.AfficherValCaractElu = false;
            this.CalculateSLSPhaseAccidental = false;
            this.CalculateSLSPhaseSeismic = false;
            TypeProjet = EnumTypeProjet.SimpleEcran;
            ModeDeDefinitionGradient = EnumModeGradient.Potentiels;
            TitreProjet = string.Empty;
            NumeroAffaire = string.Empty;
            PoidsVolumiqueEau = new Data("PoidsVolumiqueEau", PoidsVolumiqueEauDefaultValue, EnumDataType.PoidsVolumique);
            TypeProjetCotesProfondeurs = EnumTypeProjetCotesProfondeurs.Cotes;
            MomentsSecondOrdre = false;
            NbIterationParPhase = new Data("NbIterationParPhase", NbIterationParPhaseDefaultValue, EnumDataType.Entier);
            PasCalcul = new Data("PasCalcul", PasCalculDefaultValue, EnumDataType.DistanceCote);
            TolerenceConvergence = new Data("TolerenceIteration", TolerenceIterationDefaultValue, EnumDataType.SansUniteNonFormate);
            PrecisionGeometrie = new Data("PrecisionGemetrie", PrecisionGeometrieDefaultValue, EnumDataType.DistanceNonFormate);
            BalayageChamps = new Data("BalayageChamps", BalayageChampsDefaultValue, EnumDataType.Entier);
            InclinaisonChamps = new Data("InclinaisonChamps", InclinaisonChampsDefaultValue, EnumDataType.AngleRadian);
            MemeEchelleHorizontale = false;
            CombinaisonsDeCharges = new TableauCombinaisons();
            PasDeBalayageKranz = new Data("PasBalayage", PasBalayageDefaultValue, EnumDataType.Angle);
            NombreDecoupage = new Data("NbDecoup", NombreDecoupDefaultValue, EnumDataType.Entier);
            MethodeCalculKranz = ActionOptionKranz.EnumMethodeCalculKranz.Bishop;
            MethodeTalusRisberme = OptionTalusRisberme.EnumMethodeTalusRisberme.MethodeSimplifiee;

            MethodeAncrage = EnumMethodeAncrage.MiseEnPlace;
            MethodeAncrageTirantAncrage = EnumMethodeAncrage.EnDeuxTemps;
            MethodeAncrageTirantLiaison = EnumMethodeAncrage.MiseEnPlace;
            MethodeAncrageButonSimplifie = EnumMethodeAncrage.MiseEnPlace;
            MethodeAncrageButon = EnumMethodeAncrage.MiseEnPlace;
            SelectedPartialCoef = ProgramCoefficientsPartiels.EnumCoefficientsPartiels.NF94_282_Eurocode7;
            MethodePonderationResistance = ProgramCoefficientsPartiels.EnumMethodePonderationResistances.Kerisel;
            RaideurLiaisonsParfaites = DataHelper.GetInitializedData(RaideurLiaisonsParfaites, "length", RaideurLiaisonsParfaitesDefaultValue, EnumDataType.PoidsSurfacique);
        }
        #endregion Constructors and initializing
    }

    /// <summary>
    /// Options for a two-wall project, adding the distance between the walls. NbIterationMax and
    /// ToleranceConvergence are marked obsolete but remain serializable properties.
    /// </summary>
    public class ProjectOptionsDoubleEcran : ProjectOptions
    {
        #region Properties

        [Obsolete("Ce paramètres n'est plus utilisé par le nouveau moteur de calcul")]
        public Data NbIterationMax { get; set; }

        [Obsolete("Ce paramètres n'est plus utilisé par le nouveau moteur de calcul")]
        public Data ToleranceConvergence { get; set; }

        /// <summary>m
        /// Distance entre les écrans
        /// </summary>
        public Data DistanceEntreEcrans { get; set; }

        #endregion Properties

        #region Constructors and initializing

        /// <summary>
        /// Used for deserialization: only the base defaults run, so TypeProjet starts as
        /// SimpleEcran and DistanceEntreEcrans as null unless the serialized data supplies them.
        /// </summary>
        [Obsolete("Ne pas utiliser, présent uniquement pour sérialisation")]
        public ProjectOptionsDoubleEcran()
        {
        }

        /// <summary>
        /// Path for a new project: it marks the type as double wall, creates an empty
        /// DistanceEntreEcrans to be filled, and takes the unit system and output language from the
        /// caller. Every other option keeps the base default.
        /// </summary>
        public ProjectOptionsDoubleEcran(EnumUnitSystem unitSystem, EnumProgramLanguage language)
        {
            TypeProjet = EnumTypeProjet.DoubleEcran;
            DistanceEntreEcrans = new Data("Lu", EnumDataType.DistanceCote);
            UnitSystem = unitSystem;
            LangueSorties = language;
        }
        #endregion Constructors and initializing
    }

    /// <summary>
    /// Single-wall options add the CalculMEL choice and the PriseCompteLongueurScellementTirants
    /// flag.
    /// </summary>
    public class ProjectOptionsSimpleEcran : ProjectOptions
    {
        #region Properties

        public ActionCoefficientMEL.EnumCalculMEL CalculMEL { get; set; }
        public bool PriseCompteLongueurScellementTirants { get; set; }

        #endregion Properties

        #region Constructors and initializing

        [Obsolete("Ne pas utiliser, présent uniquement pour sérialisation")]
        public ProjectOptionsSimpleEcran()
        {
        }

        /// <summary>
        /// Sets the single-wall type explicitly, although the base already does, and turns
        /// EffectuerVerificationsELU off; the unit system and output language come from the caller.
        /// </summary>
        public ProjectOptionsSimpleEcran(EnumUnitSystem unitSystem, EnumProgramLanguage language)
        {
            TypeProjet = EnumTypeProjet.SimpleEcran;
            EffectuerVerificationsELU = false;
            PriseCompteLongueurScellementTirants = false;
            UnitSystem = unitSystem;
            LangueSorties = language;
        }
        #endregion Constructors and initializing
    }
}
