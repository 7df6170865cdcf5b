// Stand-in for the host design program's phasing types (ScageBusinessLibrary.Phasage), which
// can't be had: the contracts the provider uses, and the host's own plain implementations of
// them, which the host registers with the service locator.
using System.Collections.Generic;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.Phasage
{
    /// <summary>
    /// A design phase of the host, made from one phase of the source project.
    /// </summary>
    public interface IPhase
    {
        string Name { get; set; }
        int Number { get; set; }
        /// <summary>Number of the load combination the phase stands for; -1 when it is none.</summary>
        int CombinaisonNumber { get; set; }
        EnumUlsSituation InitialUlsSituation { get; set; }
        bool IsUlsMiss { get; set; }
        EnumSide FrontSide { get; set; }
        IEnvelope RefEnvelope { get; set; }
        string PhaseSourceId { get; set; }
    }

    /// <summary>
    /// A group of phases designed together.
    /// </summary>
    public interface IEnvelope
    {
        int Number { get; set; }
        string Name { get; set; }
    }

    /// <summary>
    /// The host's phasing, to which the provider adds its envelopes.
    /// </summary>
    public interface IPhasage
    {
        IList<IEnvelope> Envelopes { get; }
        void AddEnvelope(IEnvelope envelope);
        void ClearEmptyEnvelopes();
    }

    /// <summary>
    /// Where the phases come from: the project file, the wall chosen and whether envelopes are imported.
    /// </summary>
    public interface IPhaseSource
    {
        int Number { get; set; }
        string KreaPhaseSourceFile { get; set; }
        EnumWallChoice KreaWallChoice { get; set; }
        bool ImportEnvelopesFromKrea { get; set; }
        IList<IPhase> PhasesRef { get; }
    }

    /// <summary>
    /// The host's phase.
    /// </summary>
    public class Phase : IPhase
    {
        public string Name { get; set; }
        public int Number { get; set; }
        public int CombinaisonNumber { get; set; } = -1;
        public EnumUlsSituation InitialUlsSituation { get; set; }
        public bool IsUlsMiss { get; set; }
        public EnumSide FrontSide { get; set; }
        public IEnvelope RefEnvelope { get; set; }
        public string PhaseSourceId { get; set; }
    }

    /// <summary>
    /// The host's envelope.
    /// </summary>
    public class Envelope : IEnvelope
    {
        public int Number { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The host's phasing: its envelopes.
    /// </summary>
    public class Phasage : IPhasage
    {
        public IList<IEnvelope> Envelopes { get; } = new List<IEnvelope>();

        public void AddEnvelope(IEnvelope envelope)
        {
            Envelopes.Add(envelope);
        }

        /// <summary>
        /// Removes the envelopes that no phase of the host refers to: this host keeps no phases of
        /// its own, so all of them.
        /// </summary>
        public void ClearEmptyEnvelopes()
        {
            Envelopes.Clear();
        }
    }

    /// <summary>
    /// The host's phase source.
    /// </summary>
    public class PhaseSource : IPhaseSource
    {
        public int Number { get; set; }
        public string KreaPhaseSourceFile { get; set; }
        public EnumWallChoice KreaWallChoice { get; set; }
        public bool ImportEnvelopesFromKrea { get; set; }
        public IList<IPhase> PhasesRef { get; } = new List<IPhase>();
    }
}
