using System;
using System.Collections.Generic;
using System.Linq;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Actions.Actions3D;
using MessagePack;
using MessagePack.Formatters;

namespace KReaBusinessLibraryV6.Meshers
{
    /// <summary>
    /// The attribute uses integer keys 0 to 2, and the nested formatter writes these three
    /// dictionaries in the same order. The private force map is never written, so it is empty after
    /// a reload.
    /// </summary>
    [MessagePackObject(false)]
    public class ActionGeometries
    {
        /// <summary>
        /// key = Guid action / value = list of id geometry.
        /// Toutes les géoemtries (points / segments) correspondant à une action donnée.
        /// </summary>
        [Key(0)]
        public Dictionary<Guid, HashSet<int>> ActionGeometriesIndex { get; private set; } =
            new Dictionary<Guid, HashSet<int>>();

        /// <summary>
        /// key = Node geom index / value = kernel ref.
        /// Liston des références kernel pour les points (ponctuels ou les noeuds du linéique Lnn2).
        /// </summary>
        [Key(1)]
        public Dictionary<int, int> NodeGeometryKernelRef { get; private set; } = new Dictionary<int, int>();

        /// <summary>
        /// key = Edge geom index / value = kernel ref.
        /// Listons des références kernel pour les recouvreements linéiques (Lnn2).
        /// </summary>
        [Key(2)]
        public Dictionary<int, int> Lnn2GeometryKernelRef { get; private set; } = new Dictionary<int, int>();

        /// <summary>
        /// Correspondance : index de la force ponctuelle => index de la référence kernel.
        /// </summary>
        private readonly Dictionary<int, int> _punctualForceKernelRef = new Dictionary<int, int>();

        #region Référence kernel for a force object

        /// <summary>
        /// Non serialisé, utilisé comme temporaire pour construire ActionGeometries.
        /// Lookup from geometry Id to Kernel Index.
        /// </summary>
        public int GetPunctualForceKernelRef(int forceIndex)
        {
            // Throws KeyNotFoundException if the force index was never added. The map is empty
            // after deserialisation.
            return _punctualForceKernelRef[forceIndex];
        }

        /// <summary>
        /// Non serialisé, utilisé comme temporaire pour construire ActionGeometries.
        /// </summary>
        public void AddPunctualForceKernelRef(int forceIndex, int kernelIndex)
        {
            // Overwrites any earlier kernel index given for the same force.
            _punctualForceKernelRef[forceIndex] = kernelIndex;
        }

        #endregion

        #region Gestion des identifiant de géométries associés à des actions

        /// <summary>
        /// Geometry ids are 1-based: id i reads PopulatedMeshEdges[i - 1], so id 1 is element 0.
        /// Throws when the action has no entry, and the order follows HashSet enumeration, which is
        /// not sorted.
        /// </summary>
        public List<PopulatedMeshSegment> GetActionMeshEdges(KReaAction action, MesherResults meshResults)
        {
            if (ActionGeometriesIndex.TryGetValue(action.Identifiant, out var geometriesId))
            {
                var toret = new List<PopulatedMeshSegment>();
                geometriesId.ForEach(i => { toret.Add(meshResults.PopulatedMeshEdges[i - 1]); });
                return toret;
            }

            throw new Exception("Aucune géométrie pour cette action");
        }

        /// <summary>
        /// Le Guid passé doit être d'une action de type différent de EnumActions.ActionPonctuelle.
        /// </summary>
        public List<PopulatedMeshNode> GetActionMeshNodes(KReaAction action, MesherResults meshResults)
        {
            if (ActionGeometriesIndex.TryGetValue(action.Identifiant, out var geometriesId))
            {
                var toret = new List<PopulatedMeshNode>();
                geometriesId.ForEach(i => { toret.Add(meshResults.PopulatedMeshNodes[i - 1]); });
                return toret;
            }

            throw new Exception("Aucune géométrie pour cette action");
        }

        /// <summary>
        /// Ajout d'un identifiant de géométrie (index d'un point / edge) aux actions.
        /// </summary>
        public void AddActionGeometriesIndex(KReaAction action, IList<int> geometriesIndex)
        {
            if (ActionGeometriesIndex.TryGetValue(action.Identifiant, out var geometriesId) == false)
            {
                geometriesId = new HashSet<int>();
                ActionGeometriesIndex[action.Identifiant] = geometriesId;
            }

            foreach (var id in geometriesIndex)
            {
                geometriesId.Add(id);
            }
        }

        #endregion

        #region Gestion des id de refernces kernel associées à des actions

        /// <summary>
        /// Ajoutée après le passage par le kernel, id geom vers id kernel pour les noeuds ponctuel ou Lnn2.
        /// </summary>
        public void AddNodeGeometryKernelRef(int geomIndex, int kernelIndex)
        {
            // Re-adding the same geometry index replaces the previous kernel reference.
            NodeGeometryKernelRef[geomIndex] = kernelIndex;
        }

        /// <summary>
        /// Méthode d'accès à la valeur depuis l'extérieur.
        /// </summary>
        public int GetNodeGeometryKernelRef(int geomIndex)
        {
            return NodeGeometryKernelRef[geomIndex];
        }

        /// <summary>
        /// Méthode d'accès à la valeur depuis l'extérieur.
        /// </summary>
        public int GetEdgeGeometryKernelRef(int geomIndex)
        {
            return Lnn2GeometryKernelRef[geomIndex];
        }

        /// <summary>
        /// Cette méthode doit être appelée une fois que le tableau des références kernel est rempli.
        /// Les tableaux contiennent à ce stade les valeurs servant à identifier les actions sensées être appliquées
        /// au kernel. En utilisant vérification de type, on détermine quelle doit être la géométrie pour l'action en cours.
        /// </summary>
        public int GetActionKernelRef(KReaAction action)
        {
            var actionGuid = action.Identifiant;

            if (action is ActionDesactivable actionDesactivable && actionDesactivable.ActionOriginelle != null)
            {
                actionGuid = actionDesactivable.ActionOriginelle.Identifiant;
            }

            // Si c'est un tirant scellé 3D.
            if (action.TypeAction == EnumActions.ActionTirantScelle3D)
            {
                return NodeGeometryKernelRef[ActionGeometriesIndex[actionGuid].First()];
            }

            // Si c'est un ancrage passif 3D.
            return Lnn2GeometryKernelRef[ActionGeometriesIndex[actionGuid].First()];
        }

        /// <summary>
        /// Ajoutée après le passage par le kernel, id geom vers id kernel pour les linéiques Lnn2.
        /// </summary>
        public void AddLNN2GeometryKernelRef(int geomIndex, int kernelIndex)
        {
            Lnn2GeometryKernelRef[geomIndex] = kernelIndex;
        }

        #endregion

        #region Serialisation handling code with MessagePack

        /// <summary>
        /// Writes a 3-element array. Writing nil for a null value keeps the reader's TryReadNil
        /// path symmetric.
        /// </summary>
        internal sealed class ActionGeometriesFormatter : IMessagePackFormatter<ActionGeometries>
        {
            public void Serialize(ref MessagePackWriter writer, ActionGeometries value,
                MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                }
                else
                {
                    var formatterResolver = options.Resolver;
                    writer.WriteArrayHeader(3);
                    formatterResolver
                        .GetFormatterWithVerify<Dictionary<Guid, HashSet<int>>>()
                        .Serialize(ref writer, value.ActionGeometriesIndex, options);
                    formatterResolver
                        .GetFormatterWithVerify<Dictionary<int, int>>()
                        .Serialize(ref writer, value.NodeGeometryKernelRef, options);
                    formatterResolver
                        .GetFormatterWithVerify<Dictionary<int, int>>()
                        .Serialize(ref writer, value.Lnn2GeometryKernelRef, options);
                }
            }

            public ActionGeometries Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                // DepthStep enforces the serializer's nesting limit. It must be paired with the
                // reader.Depth-- at the end, or depth accounting drifts for later objects.
                options.Security.DepthStep(ref reader);
                var formatterResolver = options.Resolver;
                var length = reader.ReadArrayHeader();
                var actionGeometries = new ActionGeometries();
                // Reads by position, so older data with fewer elements leaves the remaining
                // dictionaries at their defaults, and extra trailing elements are skipped.
                for (var i = 0; i < length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            actionGeometries.ActionGeometriesIndex = formatterResolver
                                .GetFormatterWithVerify<Dictionary<Guid, HashSet<int>>>()
                                .Deserialize(ref reader, options);
                            continue;
                        case 1:
                            actionGeometries.NodeGeometryKernelRef = formatterResolver
                                .GetFormatterWithVerify<Dictionary<int, int>>()
                                .Deserialize(ref reader, options);
                            continue;
                        case 2:
                            actionGeometries.Lnn2GeometryKernelRef = formatterResolver
                                .GetFormatterWithVerify<Dictionary<int, int>>()
                                .Deserialize(ref reader, options);
                                continue;
                    }

                    reader.Skip();
                }

                reader.Depth--;
                return actionGeometries;
            }
        }

        #endregion
    }
}
