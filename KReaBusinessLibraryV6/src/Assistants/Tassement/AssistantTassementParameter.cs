/*
 * Stores the settings for the Tassement methods: five method selections plus nested parameters
 * kept per ecran id (int) and, inside each ecran, per phase id (Guid). The GetOrCreate accessors
 * add a default entry whenever a key is missing, so reading an unknown id also enlarges the
 * dictionaries. CopyFrom at every level rebuilds the dictionaries and copies each entry into a new
 * object. The result does not share entries with the source. CheckIntegrity clears the messages
 * and adds no checks of its own.
 */
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Serialization;
using System;

namespace KReaBusinessLibraryV6.Assistants.Tassement
{
    public class AssistantTassementParameter : Assistant
    {
        public bool MethodeBowles { get; set; }
        public bool MethodeCloughORourke { get; set; }
        public bool MethodeHamza { get; set; }
        public bool MethodeOu { get; set; }
        public bool MethodeZhang { get; set; }

        public SerializableDictionary<int, AssistantTassementParameterEcran> ParametresParEcran { get; set; }

        /// <summary>
        /// Derived from the five flags and excluded from XML serialization; it is true as soon as
        /// any one method is selected.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool AuMoinsUneMethodeSelectionnee
        {
            get { return MethodeBowles || MethodeCloughORourke || MethodeHamza || MethodeOu || MethodeZhang; }
        }

        /// <summary>
        /// All method flags start unselected and no ecran has parameters yet.
        /// </summary>
        public AssistantTassementParameter()
        {
            MethodeBowles = false;
            MethodeCloughORourke = false;
            MethodeHamza = false;
            MethodeOu = false;
            MethodeZhang = false;
            ParametresParEcran = new SerializableDictionary<int, AssistantTassementParameterEcran>();
        }

        /// <summary>
        /// Each ecran entry is copied into a new object under the same key, so later edits on
        /// either side do not reach the other; the error messages are copied too.
        /// </summary>
        public void CopyFrom(AssistantTassementParameter source)
        {
            MethodeBowles = source.MethodeBowles;
            MethodeCloughORourke = source.MethodeCloughORourke;
            MethodeHamza = source.MethodeHamza;
            MethodeOu = source.MethodeOu;
            MethodeZhang = source.MethodeZhang;

            ParametresParEcran = new SerializableDictionary<int, AssistantTassementParameterEcran>();
            foreach (var kvp in source.ParametresParEcran)
            {
                var parametrePompage = new AssistantTassementParameterEcran();
                parametrePompage.CopyFrom(kvp.Value);
                ParametresParEcran.Add(kvp.Key, parametrePompage);
            }

            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// A missing id is added with default parameters, so asking for ecran 5 once leaves an
        /// entry for 5 that is then serialized and copied like any other.
        /// </summary>
        public AssistantTassementParameterEcran GetOrCreateParametresEcran(int ecranId)
        {
            AssistantTassementParameterEcran parametresEcran;
            if (!ParametresParEcran.TryGetValue(ecranId, out parametresEcran))
            {
                parametresEcran = new AssistantTassementParameterEcran();
                ParametresParEcran.Add(ecranId, parametresEcran);
            }
            return parametresEcran;
        }

        /// <summary>
        /// Creates the ecran entry and then the phase entry if either is missing.
        /// </summary>
        public AssistantTassementParameterEcranPhase GetOrCreateParametresEcranPhase(int ecranId, Guid phaseId)
        {
            return GetOrCreateParametresEcran(ecranId).GetOrCreateParametresPhase(phaseId);
        }

        /// <summary>
        /// Only clears the message list; no parameter is validated here.
        /// </summary>
        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();
            return !HasError;
        }
    }

    /// <summary>
    /// Parameters for one ecran, plus its own per-phase dictionary keyed by phase Guid.
    /// </summary>
    public class AssistantTassementParameterEcran
    {
        public EnumCoteParoi CoteExcavation { get; set; }
        public Data B { get; set; }
        public Data SmaxSurYmax { get; set; }
        public Data AngleFrottement { get; set; }
        public bool SolSensible { get; set; }
        public EnumTypeSolTassement TypeSol { get; set; }
        public bool ProfondeurSubstratumConnue { get; set; }
        public Data Hg { get; set; }
        public bool PresenceCoucheArgileMolle { get; set; }
        public Data Hf { get; set; }
        public EnumTypeCuvetteTassement TypeCuvette { get; set; }
        public SerializableDictionary<Guid, AssistantTassementParameterEcranPhase> ParametresParPhase { get; set; }

        /// <summary>
        /// Defaults: excavation on the left, Sable soil, smax/ymax of 1.0, surface settlement
        /// trough; B, phi, Hg and Hf get a name and data type but no value here.
        /// </summary>
        public AssistantTassementParameterEcran()
        {
            CoteExcavation = EnumCoteParoi.Gauche;
            B = new Data("B", EnumDataType.PetiteDistance);
            SmaxSurYmax = new Data("smax/ymax", 1.0, EnumDataType.SansUnite);
            AngleFrottement = new Data("phi", EnumDataType.Angle);
            SolSensible = false;
            TypeSol = EnumTypeSolTassement.Sable;
            ProfondeurSubstratumConnue = false;
            Hg = new Data("Hg", EnumDataType.PetiteDistance);
            PresenceCoucheArgileMolle = false;
            Hf = new Data("Hf", EnumDataType.PetiteDistance);
            TypeCuvette = EnumTypeCuvetteTassement.TassementEnSurface;
            ParametresParPhase = new SerializableDictionary<Guid, AssistantTassementParameterEcranPhase>();
        }

        /// <summary>
        /// Data members copy into their existing instances, while the phase dictionary is rebuilt
        /// with new phase objects.
        /// </summary>
        public void CopyFrom(AssistantTassementParameterEcran source)
        {
            CoteExcavation = source.CoteExcavation;
            B.CopyFrom(source.B);
            SmaxSurYmax.CopyFrom(source.SmaxSurYmax);
            AngleFrottement.CopyFrom(source.AngleFrottement);
            SolSensible = source.SolSensible;
            TypeSol = source.TypeSol;
            ProfondeurSubstratumConnue = source.ProfondeurSubstratumConnue;
            Hg.CopyFrom(source.Hg);
            PresenceCoucheArgileMolle = source.PresenceCoucheArgileMolle;
            Hf.CopyFrom(source.Hf);
            TypeCuvette = source.TypeCuvette;
            ParametresParPhase = new SerializableDictionary<Guid, AssistantTassementParameterEcranPhase>();
            foreach (var kvp in source.ParametresParPhase)
            {
                var assistantTassementPhase = new AssistantTassementParameterEcranPhase();
                assistantTassementPhase.CopyFrom(kvp.Value);
                ParametresParPhase.Add(kvp.Key, assistantTassementPhase);
            }
        }

        /// <summary>
        /// Same lazy creation as at ecran level: a missing phase Guid is added with default values.
        /// </summary>
        public AssistantTassementParameterEcranPhase GetOrCreateParametresPhase(Guid phaseId)
        {
            AssistantTassementParameterEcranPhase parametresPhase;
            if (!ParametresParPhase.TryGetValue(phaseId, out parametresPhase))
            {
                parametresPhase = new AssistantTassementParameterEcranPhase();
                ParametresParPhase.Add(phaseId, parametresPhase);
            }
            return parametresPhase;
        }
    }

    /// <summary>
    /// Per-phase values: He, Vw, ymax and the support condition, which defaults to EcranConsole.
    /// </summary>
    public class AssistantTassementParameterEcranPhase
    {
        public Data He { get; set; }
        public Data Vw { get; set; }
        public Data Ymax { get; set; }
        public EnumConditionsAppuiTassement ConditionsAppui { get; set; }

        public AssistantTassementParameterEcranPhase()
        {
            He = new Data("He", EnumDataType.PetiteDistance);
            Vw = new Data("Vw", EnumDataType.Aire);
            Ymax = new Data("ymax", EnumDataType.PetiteDistance);
            ConditionsAppui = EnumConditionsAppuiTassement.EcranConsole;
        }

        /// <summary>
        /// Copies each Data into this phase's own instances, so the source and target keep separate
        /// objects.
        /// </summary>
        public void CopyFrom(AssistantTassementParameterEcranPhase source)
        {
            He.CopyFrom(source.He);
            Vw.CopyFrom(source.Vw);
            Ymax.CopyFrom(source.Ymax);
            ConditionsAppui = source.ConditionsAppui;
        }
    }
}
