// Stand-in for the host design program's provider contract (ScageBusinessLibrary.GenericProviders)
// and for the service locator through which the host hands out its own phases and envelopes;
// neither can be had.
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using UnitsNet;

namespace ScageBusinessLibrary.GenericProviders
{
    /// <summary>
    /// What the host asks of a provider of phases and internal forces.
    /// </summary>
    public interface IPhasagesInfosProvider
    {
        IPhaseSource PhaseSource { get; }
        bool IsDoubleWall { get; }
        IList<IPhase> ExtractPhases(IPhasage phasage, out bool isDepth);
        IList<ILoadsSection> GetResults(IPhase phase, Length lengthMultiplicator, out string error, out EnumLimitState limitState);
        IList<ICircularLoadsSection> GetCircularResults(IPhase phase, Length lengthMultiplicator, Length maxStep, out string error, out EnumLimitState limitState);
    }

    /// <summary>
    /// The host's service locator: a new host phase or envelope at each request.
    /// </summary>
    public class HostServiceLocator : ServiceLocatorImplBase
    {
        protected override object DoGetInstance(Type serviceType, string key)
        {
            if (serviceType == typeof(IPhase))
            {
                return new Phase();
            }
            if (serviceType == typeof(IEnvelope))
            {
                return new Envelope();
            }
            throw new ActivationException(serviceType.Name);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new[] { DoGetInstance(serviceType, null) };
        }
    }
}
