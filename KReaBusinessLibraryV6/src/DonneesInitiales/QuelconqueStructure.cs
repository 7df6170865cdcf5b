/*
 * Holds a polyline structure of numbered nodes, closed by default, and checks its shape.
 * CheckIntegrity renumbers the nodes from 1 and checks each node. It then rejects too few nodes
 * and repeated coordinates. When no error has been found and there are at least three nodes, it
 * also rejects crossings between non-adjacent edges, using HasIntersection with an orientation
 * tolerance taken from the active project. HasErrors keeps the last result.
 */
using KReaBusinessLibraryV6.Actions;

namespace KReaBusinessLibraryV6.DonneesInitiales
{
    public class QuelconqueStructure : IValidatableModel
    {
        public QuelconqueStructure()
        {
            InitData();
        }

        /// <summary>
        /// Copies the closed flag and rebuilds each node from its number, X and Y values. A null
        /// source list gives an empty list.
        /// </summary>
        public QuelconqueStructure(QuelconqueStructure quelconqueStructure)
        {
            InitData();
            IsClosed = quelconqueStructure.IsClosed;
            if (quelconqueStructure.Nodes != null)
            {
                foreach (NodeStructure originalNodeStructure in quelconqueStructure.Nodes)
                {
                    int nodeNumber = (int)originalNodeStructure.Number.Value;

                    Nodes.Add(new NodeStructure(nodeNumber, originalNodeStructure.X.Value, originalNodeStructure.Y.Value));
                }
            }
        }

        void InitData()
        {
            Nodes = new System.Collections.Generic.List<NodeStructure>();
            IsClosed = true;
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool HasErrors { get; private set; }
        public bool CheckIntegrity()
        {
            bool ok = true;

            // Numbers follow list order, so nodes that were removed or reordered are renumbered
            // before any check.
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].Number.Value = i + 1;
            }

            foreach (NodeStructure node in Nodes)
            {
                ok &= node.CheckIntegrity();
            }

            // A single node is rejected, while an empty list passes both count checks.
            if (Nodes.Count < 2 && Nodes.Count > 0)
            {
                ok = false;
                Nodes[0].X.ErrorMessages.Add(Project.Localizer["Structure.NodeInferieurATrois", Localization.LocalizedGroup.Erreurs]);
            }

            // A closed outline needs three nodes, so two nodes fail only when closed. The message
            // goes on the last node.
            if (IsClosed && Nodes.Count < 3 && Nodes.Count > 0)
            {
                HasErrors = true;
                ok = false;
                Nodes[Nodes.Count - 1].X.ErrorMessages.Add(Project.Localizer["Structure.NodeInferieurATrois", Localization.LocalizedGroup.Erreurs]);
            }

            // Only the first duplicate pair is reported, because ok stops both loops. The message
            // goes on the later node.
            for (int i = 0; ok && i < Nodes.Count; i++)
            {
                for (int j = i + 1; ok && j < Nodes.Count; j++)
                {
                    if (Nodes[i].X.Value == Nodes[j].X.Value && Nodes[i].Y.Value == Nodes[j].Y.Value)
                    {
                        ok = false;
                        Nodes[j].X.ErrorMessages.Add(Project.Localizer["Structure.NodeDoublonFermeture", Localization.LocalizedGroup.Erreurs]);
                    }
                }
            }

            if (ok && Nodes.Count >= 3)
            {
                // An open outline has one edge fewer because the last node is not joined back to
                // the first. Edge i runs from node i to node (i+1) mod Count.
                int segmentCountToConsider = IsClosed ? Nodes.Count : Nodes.Count - 1;
                for (int i1 = 0; i1 < segmentCountToConsider && ok; i1++)
                {
                    int index2 = (i1 + 1) % Nodes.Count;
                    // Starting at i1 + 2 skips the edge sharing node i1 + 1. In a closed outline
                    // the last edge returns to node 0 and touches edge 0, which the index4 test
                    // skips. With 4 nodes, edges 0 and 3 are never compared.
                    for (int j1 = i1 + 2; j1 < segmentCountToConsider && ok; j1++)
                    {
                        int index4 = (j1 + 1) % Nodes.Count;
                        if (index4 == i1)
                        {
                            continue;
                        }
                        if (HasIntersection(Nodes[i1].X.Value, Nodes[i1].Y.Value,
                                    Nodes[index2].X.Value, Nodes[index2].Y.Value,
                                    Nodes[j1].X.Value, Nodes[j1].Y.Value,
                                    Nodes[index4].X.Value, Nodes[index4].Y.Value))
                        {
                            ok = false;
                            Nodes[j1].X.ErrorMessages.Add(Project.Localizer["Structure.NodeAutoIntersection", Localization.LocalizedGroup.Erreurs]);
                        }
                    }
                }
            }

            HasErrors = !ok;
            return ok;
        }
        private static bool HasIntersection(double x1, double y1, double x2, double y2,
                                    double x3, double y3, double x4, double y4)
        {
            // Two edges cross when each edge's endpoints lie on opposite sides of the other. The
            // colinear checks below catch edges that touch or overlap.
            int o1 = GetOrientation(x1, y1, x2, y2, x3, y3);
            int o2 = GetOrientation(x1, y1, x2, y2, x4, y4);
            int o3 = GetOrientation(x3, y3, x4, y4, x1, y1);
            int o4 = GetOrientation(x3, y3, x4, y4, x2, y2);

            if (o1 != o2 && o3 != o4)
            {
                // Intersection stricte (croisement)
                return true;
            }

            // Gestion des cas colinéaires : superposition partielle
            if (o1 == 0 && IsOnSegment(x1, y1, x3, y3, x2, y2))
            {
                return true;
            }

            if (o2 == 0 && IsOnSegment(x1, y1, x4, y4, x2, y2))
            {
                return true;
            }

            if (o3 == 0 && IsOnSegment(x3, y3, x1, y1, x4, y4))
            {
                return true;
            }

            if (o4 == 0 && IsOnSegment(x3, y3, x2, y2, x4, y4))
            {
                return true;
            }

            return false;
        }

        private static int GetOrientation(double ax, double ay, double bx, double by, double cx, double cy)
        {
            // val is the cross product of AB and BC. Values within the project's geometry
            // precision count as colinear, so nearly touching edges can report an intersection.
            double precision = Project.ActiveProject.ProjectOptions.PrecisionGeometrie.Value;
            double val = (by - ay) * (cx - bx) - (bx - ax) * (cy - by);

            if (System.Math.Abs(val) < precision)
            {
                return 0; // colinéaires
            }

            return (val > 0) ? 1 : 2; // 1 = sens horaire, 2 = sens anti-horaire
        }

        private static bool IsOnSegment(double ax, double ay, double px, double py, double bx, double by)
        {
            // This is a bounding-box test only. It holds because callers use it only after the
            // orientation check has found the three points colinear.
            return px <= System.Math.Max(ax, bx) && px >= System.Math.Min(ax, bx) &&
                   py <= System.Math.Max(ay, by) && py >= System.Math.Min(ay, by);
        }


        public System.Collections.Generic.List<NodeStructure> Nodes { get; set; }
        public bool IsClosed { get; set; }
    }
}
