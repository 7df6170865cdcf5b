using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.Serialization;

namespace KReaBusinessLibraryV6.Resultats.Resultats3D
{
    /// <summary>
    /// Une ligne de la synthèse des résultats : extrema d'une phase (ou d'une combinaison de la
    /// phase), ou ligne des maxima de toutes les phases.
    /// </summary>
    public class LigneResultatSynthese
    {
        /// <summary>Numéro de la phase ; 0 pour la ligne des maxima.</summary>
        public int NumeroPhase { get; set; }

        /// <summary>Numéro de la combinaison ; 0 pour les résultats de la phase elle-même.</summary>
        public int NumeroCombinaison { get; set; }

        public Data DeplacementEnTete { get; set; }
        public Data DeplacementMax { get; set; }
        public Data MomentMax { get; set; }
        public Data NormalMax { get; set; }
        public Data EffortTranchantMax { get; set; }
        public Data RapportButee { get; set; }
        public ResultatsELU.EnumTypeResultatELU TypeResultatELU { get; set; }
        public Data ValeurCalculMomentMax { get; set; }
        public Data ValeurCalculNormalMax { get; set; }
        public Data ValeurCalculEffortTranchantMax { get; set; }

        /// <summary>Efforts de chaque ancrage pour cette ligne.</summary>
        public SerializableDictionary<KReaAction, ResultatsEffortsAncrage> ListEffortsAncrages { get; set; }

        /// <summary>Vérification ELU de la butée (ou de la fiche et de la contre-butée en MEL).</summary>
        public bool ValidRatioButee { get; set; }
        public Data EffortVerticalResultant { get; set; }

        /// <summary>Vérifications de l'équilibre vertical et du massif d'ancrage (Kranz).</summary>
        public bool VerifBilanVertOk { get; set; }

        /// <summary>
        /// Ligne des maxima de toutes les phases.
        /// </summary>
        public LigneResultatSynthese(int numeroPhase, Data deplacementEnTete, Data deplacementMax, Data momentMax, Data normalMax,
                                     Data effortTranchantMax, Data rapportButee, Data valeurCalculMomentMax, Data valeurCalculNormalMax,
                                     Data valeurCalculEffortTranchantMax, SerializableDictionary<KReaAction, ResultatsEffortsAncrage> listEffortsAncrages)
        {
            NumeroPhase = numeroPhase;
            DeplacementEnTete = deplacementEnTete;
            DeplacementMax = deplacementMax;
            MomentMax = momentMax;
            NormalMax = normalMax;
            EffortTranchantMax = effortTranchantMax;
            RapportButee = rapportButee;
            ValeurCalculMomentMax = valeurCalculMomentMax;
            ValeurCalculNormalMax = valeurCalculNormalMax;
            ValeurCalculEffortTranchantMax = valeurCalculEffortTranchantMax;
            ListEffortsAncrages = listEffortsAncrages;
        }

        /// <summary>
        /// Ligne d'une phase, avec ses vérifications ELU.
        /// </summary>
        public LigneResultatSynthese(int numeroPhase, Data deplacementEnTete, Data deplacementMax, Data momentMax, Data normalMax,
                                     Data effortTranchantMax, Data rapportButee, ResultatsELU.EnumTypeResultatELU typeResultatELU,
                                     Data valeurCalculMomentMax, Data valeurCalculNormalMax, Data valeurCalculEffortTranchantMax,
                                     SerializableDictionary<KReaAction, ResultatsEffortsAncrage> listEffortsAncrages, bool validRatioButee,
                                     Data effortVerticalResultant, bool verifBilanVertOk)
            : this(numeroPhase, deplacementEnTete, deplacementMax, momentMax, normalMax, effortTranchantMax, rapportButee,
                   valeurCalculMomentMax, valeurCalculNormalMax, valeurCalculEffortTranchantMax, listEffortsAncrages)
        {
            TypeResultatELU = typeResultatELU;
            ValidRatioButee = validRatioButee;
            EffortVerticalResultant = effortVerticalResultant;
            VerifBilanVertOk = verifBilanVertOk;
        }
    }
}
