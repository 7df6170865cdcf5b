using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.Actions.Actions3D;
using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Actions
{
    public class ActionRedefinitionCouchesSols3D : ActionRedefinitionCouchesSols, IChoiceScreen
    {
        #region IChoiceScreen implementation

        /// <inheritdoc/>
        [XmlAttribute]
        public bool UnSeulEcran { get; set; }

        /// <inheritdoc/>
        [XmlAttribute]
        public int NumeroEcran { get; set; }

        #endregion IChoiceScreen implementation

        [XmlIgnore]
        private List<SoilPatch3D>? _patches;

        /// <summary>Patches 3D à modifier.</summary>
        [XmlIgnore]
        public IReadOnlyList<SoilPatch3D> Patches
        {
            get
            {
                // The list is built on first read and cached. Later changes to `PatchGuids` or to
                // the project's patches are not reflected once `_patches` is set.
                if (_patches != null) return _patches;

                _patches = [];

                foreach (Guid id in PatchGuids)
                {
                    // Each identifier triggers a fresh `GetAllPatches3D` lookup, including the
                    // reflective call, so building the list costs one full scan per stored
                    // identifier.
                    SoilPatch3D? patch = GetAllPatches3D().FirstOrDefault(p => p.Identifiant == id);

                    // Identifiers that match no patch in the project are dropped, so `Patches` can
                    // be shorter than `PatchGuids`.
                    if (patch != null)
                    {
                        _patches.Add(patch);
                    }
                }

                return _patches;
            }
        }

        /// <summary>Identifiants des patches 3D à modifier : ce sont eux qui sont enregistrés.</summary>
        [XmlArray("Patches")]
        [XmlArrayItem("PatchGuid")]
        public List<Guid> PatchGuids { get; set; } = [];

        public ActionRedefinitionCouchesSols3D()
        {
        }

        public ActionRedefinitionCouchesSols3D(Phase parentPhase) : base(parentPhase)
        {
            TypeAction = EnumActions.RedefinitionCouchesSols3D;
        }

        /// <inheritdoc />
        public override void Transpose(double refValue)
        {
            // RAS
        }

        /// <inheritdoc />
        public override bool CheckIntegrity()
        {
            // The base return value is not used; the result comes from `HasError`, which covers
            // errors the base check added.
            base.CheckIntegrity();

            return !HasError;
        }

        public override List<string> GetStringToPrint(bool forElu)
        {
            List<string> list = base.GetStringToPrint(forElu);
            list.Add("—— Zones 3D concernées ——");

            foreach (SoilPatch3D patch in Patches)
            {
                // A patch without a surface prints "—" instead of a value.
                string vol = patch.Surface?.DisplayUnitAndValue ?? "—";
                list.Add($"\tPatch {patch.Nom} – {vol}");
            }

            return list;
        }

        private IEnumerable<SoilPatch3D> GetAllPatches3D()
        {
            DonneesInitiales.DonneesProjet? project = ParentPhase?.ParentPhasage?.ParentDonneesProjet;
            // With no parent phase, phasage or project data, no patch can be resolved.
            if (project == null)
            {
                return Enumerable.Empty<SoilPatch3D>();
            }

            // The patch list is reached by looking up `GetListePatches3D` by name at run time. If
            // the project type has no such public method, the result is empty and `Patches` stays
            // empty.
            MethodInfo? method = project.GetType().GetMethod("GetListePatches3D");
            if (method is not null)
            {
                return (IEnumerable<SoilPatch3D>)method.Invoke(project, null!)!;
            }

            return Enumerable.Empty<SoilPatch3D>();
        }
    }
}
