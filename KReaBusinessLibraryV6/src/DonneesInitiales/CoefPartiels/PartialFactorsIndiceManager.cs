/*
 * Assigns consecutive 1-based indices to the distinct partial-factor options of a project. Entry 1
 * is always the project options. Then each coefficient action across the phasing is added in the
 * order ActionHelper returns them. Named norms are kept once per norm, while each customised
 * action gets its own entry. GetIndiceForPhase maps a phase to the index of the last such action
 * at that phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.Actions;

namespace KReaBusinessLibraryV6.DonneesInitiales.CoefPartiels
{
    public class PartialFactorsIndiceManager
    {
        private readonly List<PartialFactors> _partialFactors;

        public int PartialFactorsCount => this._partialFactors.Count;

        public PartialFactorsIndiceManager(Project project)
        {
            this._partialFactors = new List<PartialFactors>
            {
                new PartialFactors() { Factors = project.ProjectOptions, Indice = 1 }
            };
            IEnumerable<ActionCoefficientPartiels> actions = ActionHelper.GetAllActionsOfType(project.DonneesProjet1.Phasage, EnumActions.CoefficientPartiels, false).Cast<ActionCoefficientPartiels>();
            Action<ActionCoefficientPartiels> action = ac => this.AddPartialOption(ac);
            actions.ForEach<ActionCoefficientPartiels>(action);
        }

        /// <summary>
        /// Indice is Count + 1, so indices stay consecutive. Example: project on norm X, then
        /// actions X, Y, customised, Y gives 1 = project, 2 = Y, 3 = customised; both X and the
        /// second Y are skipped.
        /// </summary>
        private void AddPartialOption(IPartialFactorsOptions options)
        {
          if (options.SelectedPartialCoef != ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
          {
            if (!this._partialFactors.Any<PartialFactors>(p => p.Factors.SelectedPartialCoef == options.SelectedPartialCoef))
            {
              this._partialFactors.Add(new PartialFactors()
              {
                Factors = options,
                Indice = this._partialFactors.Count + 1
              });
            }
          }
          else
          {
            this._partialFactors.Add(new PartialFactors()
            {
              Factors = options,
              Indice = this._partialFactors.Count + 1
            });
          }
        }

        /// <summary>
        /// Named norms match by norm, so a skipped duplicate resolves to the first entry with that
        /// norm. Customised options match by reference. First throws when nothing matches.
        /// </summary>
        private int GetIndice(IPartialFactorsOptions options)
        {
          if (options.SelectedPartialCoef != ProgramCoefficientsPartiels.EnumCoefficientsPartiels.Personnalises)
            return this._partialFactors.First<PartialFactors>(p => p.Factors.SelectedPartialCoef == options.SelectedPartialCoef).Indice;
          return this._partialFactors.First<PartialFactors>(p => p.Factors == options).Indice;
        }

        /// <summary>
        /// Takes a zero-based list position, so the entry with Indice n is at index n - 1.
        /// </summary>
        public PartialFactors GetFromIndex(int index) => this._partialFactors[index];

        public int GetIndiceForPhase(Phase iPhase)
        {
          // With no coefficient action at the phase, the project options apply (1). Otherwise the
          // last action in the list decides.
          List<ActionCoefficientPartiels> list = ActionHelper.GetAllActionsOfTypeAtPhase(EnumActions.CoefficientPartiels, iPhase, false).Cast<ActionCoefficientPartiels>().ToList<ActionCoefficientPartiels>();
          if (list.Count == 0)
            return 1;
          return this.GetIndice(list[list.Count - 1]);
        }

        public class PartialFactors
        {
            public IPartialFactorsOptions Factors { get; set; }
            public int Indice { get; set; }
        }
    }
}
