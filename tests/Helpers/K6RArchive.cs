using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Ionic.Zip;

namespace KreaV6Provider.Tests.Helpers
{
    /// <summary>
    /// Writes a <c>.K6R</c> results archive (a zip) in the layout that <c>K0Decoder</c>,
    /// <c>K0CombinaisonsDecoder</c> and <c>K0Tools</c> read, in binary or in text form. Binary values
    /// are little-endian Int16 and double; text holds one record a line, space-separated, '.' decimals.
    /// <list type="bullet">
    /// <item>Data is kept per block (phase p, wall w). Phase 0 (the initial state) has no block. Phases
    /// 1..max, and walls 1 and 2 of each for a double wall, must all exist: most binary entries are read
    /// at offsets computed from the phase number, and the text synthesis files are read in sequence.
    /// Combination phases continue the numbering after the project's phases.</item>
    /// <item><c>file.time</c>: text compared with Project.LastCalculation. <c>file.info</c>: rows
    /// "type phase iterations" (type 1 = SLS, other = ULS).</item>
    /// <item><c>file.ok011</c> SLS lines. Binary: header of Int16 pairs (1, n1) [(2, n2)], n being the lines of
    /// every block of that wall, then per phase and wall n records of 324 bytes: p, w, k, j (Int16), z,
    /// rotation, displacement, M, V (double), soil states left/right (Int16), 10 pressures, vault force, p0
    /// left/right (double), 16 unread bytes, N (double), 144 unread bytes. The file is binary when the
    /// Int16 pair after the header is (1, 1). Text: 27 columns p w k j z rot depl M V sL sR [10 pressures]
    /// vault p0L p0R 0 0 N.</item>
    /// <item><c>file.ok013</c> / <c>file.ok023</c> SLS / ULS synthesis: p, w, 6 doubles (52 bytes, no
    /// header); text the same 8 columns.</item>
    /// <item><c>file.ok015</c> / <c>file.ok065</c> SLS / ULS anchor forces: p, type, 1-based index in that
    /// type's list of ProjectAnchorData, force, moment (22 bytes; each phase holds one record per anchor of
    /// the project). Types: 1 tie-back, 2 strut, 3 waler, 4 link, 5 fixity, 6 surface support, 7 slab. No
    /// wall number: an anchor goes to the wall owning it (types 4 and 7 to both).</item>
    /// <item><c>file.ok062</c> (MISS), <c>file.ok072</c> (MEL method F), <c>file.ok082</c> (MEL method D)
    /// ULS lines: header and offsets as ok011, 296-byte records p, w, k, j, z, Md, Vd, 11 characteristic
    /// pressures, vault, pv push side, pv passive side, Nd, 144 unread bytes. Text: 22 columns. A MEL
    /// phase with SSIM result takes its MISS columns from ok062 by level (binary only).</item>
    /// <item><c>file.ok021</c> characteristic values of the ULS lines: Int16 header as ok011, then records
    /// p, w, k, j and the 316 bytes of an ok011 line (z must equal the ULS line's level; line index =
    /// (k-1)*2 + j-1). Text: 27 columns as ok011.</item>
    /// <item><c>file.ok061</c> MISS synthesis (104-byte records), <c>file.ok071</c> / <c>file.ok081</c> MEL
    /// method F / D synthesis (134-byte records), at offset ((p-1)*walls + w-1) * size. Text: blocks of 2
    /// (ok061) or 4 lines, each line starting with p w.</item>
    /// <item><c>file.okz01</c> Kranz: per block p, w, side (1 = left), n (Int16), then n situations of p, w,
    /// side, situation, tie-back count, block count (Int16) and 17 doubles. Text: 23 columns a situation.</item>
    /// </list>
    /// </summary>
    public sealed class K6RArchive
    {
        private readonly SortedDictionary<(int Phase, int Wall), Block> _blocks = new SortedDictionary<(int Phase, int Wall), Block>();

        /// <summary>Text of <c>file.time</c>.</summary>
        public string CalculationTime { get; set; }

        /// <summary>Rows of <c>file.info</c>: result type (1 = SLS, 2 = ULS), phase, iteration count.</summary>
        public List<int[]> Infos { get; } = new List<int[]>();

        /// <summary>SLS anchor forces (<c>file.ok015</c>).</summary>
        public List<Anchor> SlsAnchors { get; } = new List<Anchor>();

        /// <summary>ULS anchor forces (<c>file.ok065</c>).</summary>
        public List<Anchor> UlsAnchors { get; } = new List<Anchor>();

        /// <summary>Text entries written as given (e.g. <c>file.ok067</c>), replacing a built entry of the same name.</summary>
        public Dictionary<string, string[]> RawText { get; } = new Dictionary<string, string[]>();

        /// <summary>Returns the block of a phase and wall, creating it on first use.</summary>
        public Block At(int phase, int wall = 1)
        {
            if (!_blocks.TryGetValue((phase, wall), out Block block))
            {
                block = new Block(phase, wall);
                _blocks.Add((phase, wall), block);
            }

            return block;
        }

        /// <summary>Writes the archive to a zip file.</summary>
        public void Save(string path, bool binary)
        {
            using (var zip = new ZipFile())
            {
                foreach (var entry in Build(binary))
                {
                    zip.AddEntry(entry.Key, entry.Value);
                }

                zip.Save(path);
            }
        }

        /// <summary>Builds every entry's bytes, by entry name.</summary>
        private Dictionary<string, byte[]> Build(bool binary)
        {
            List<Block> blocks = _blocks.Values.ToList();
            int maxPhase = blocks.Count == 0 ? 0 : blocks.Max(b => b.Phase);
            int walls = blocks.Any(b => b.Wall == 2) ? 2 : 1;
            if (_blocks.Count != maxPhase * walls || _blocks.Keys.Any(k => k.Phase < 1 || k.Wall < 1 || k.Wall > 2))
            {
                throw new InvalidOperationException("Blocks must cover phases 1..max, and walls 1 and 2 of each for a double wall");
            }

            var e = new Dictionary<string, byte[]> { ["file.time"] = Encoding.ASCII.GetBytes(CalculationTime) };
            e["file.info"] = Text(Infos.Select(r => Row(r[0], r[1], r[2])));
            e["file.ok011"] = binary
                ? Table(blocks, walls, b => b.Sls, true, (bw, l) => WriteLine316(bw, SlsValues(l, l.Level)))
                : Text(blocks.SelectMany(b => b.Sls.Select((l, i) => LineRow(b, i, SlsValues(l, l.Level)))));
            e["file.ok013"] = Synthesis(blocks, b => b.SlsSynthesis, binary);
            e["file.ok015"] = Anchors(SlsAnchors, maxPhase, binary);
            e["file.ok023"] = Synthesis(blocks, b => b.UlsSynthesis, binary);
            e["file.ok065"] = Anchors(UlsAnchors, maxPhase, binary);
            e["file.ok062"] = UlsTable(blocks, walls, b => b.Miss ?? b.Uls, binary);
            e["file.ok072"] = UlsTable(blocks, walls, b => b.Mel ?? b.Uls, binary);
            e["file.ok082"] = UlsTable(blocks, walls, b => b.Mel ?? b.Uls, binary);
            e["file.ok021"] = binary
                ? Table(blocks, walls, b => b.Uls, false, (bw, l) => WriteLine316(bw, SlsValues(l.Characteristic, l.Level)))
                : Text(blocks.SelectMany(b => b.Uls.Select((l, i) => LineRow(b, i, SlsValues(l.Characteristic, l.Level)))));
            e["file.ok061"] = binary ? Bin(bw => blocks.ForEach(b => WriteMiss(bw, b))) : Text(blocks.SelectMany(MissRows));
            e["file.ok071"] = binary ? Bin(bw => blocks.ForEach(b => WriteMel(bw, b, new double[17], false))) : Text(blocks.SelectMany(b => MelRows(b, new double[17], false)));
            e["file.ok081"] = binary ? Bin(bw => blocks.ForEach(b => WriteMel(bw, b, b.MelD, true))) : Text(blocks.SelectMany(b => MelRows(b, b.MelD, true)));
            e["file.okz01"] = binary ? Bin(bw => blocks.ForEach(b => WriteKranz(bw, b))) : Text(blocks.SelectMany(KranzRows));
            foreach (var raw in RawText)
            {
                e[raw.Key] = Text(raw.Value);
            }

            return e;
        }

        /// <summary>The 21 values of a 316-byte line: z, rotation, displacement, M, V, soil states, 10 pressures, vault, p0 left/right, N (only z, M, V, N set).</summary>
        private static double[] SlsValues(SlsLine l, double z)
        {
            var v = new double[21];
            (v[0], v[3], v[4], v[20]) = (z, l?.Moment ?? 0, l?.Shear ?? 0, l?.Normal ?? 0);
            return v;
        }

        /// <summary>The 18 values of a ULS line: z, Md, Vd, 11 pressures, vault, pv push side, pv passive side, Nd (only z, Md, Vd, Nd set).</summary>
        private static double[] UlsValues(UlsLine l)
        {
            var v = new double[18];
            (v[0], v[1], v[2], v[17]) = (l.Level, l.Moment, l.Shear, l.Normal);
            return v;
        }

        private static void WriteLine316(BinaryWriter bw, double[] v)
        {
            Write(bw, v, 0, 5);
            bw.Write((short)v[5]);
            bw.Write((short)v[6]);
            Write(bw, v, 7, 13);
            bw.Write(new byte[16]);
            bw.Write(v[20]);
            bw.Write(new byte[144]);
        }

        /// <summary>Text row of a 316-byte line: p w k j, 20 values, two unread zeros, N.</summary>
        private static string LineRow(Block b, int index, double[] v)
        {
            return Row(new double[] { b.Phase, b.Wall, index / 2 + 1, index % 2 + 1 }.Concat(v.Take(20)).Concat(new[] { 0d, 0d, v[20] }).ToArray());
        }

        private static byte[] UlsTable(List<Block> blocks, int walls, Func<Block, List<UlsLine>> lines, bool binary)
        {
            return binary
                ? Table(blocks, walls, lines, true, (bw, l) =>
                {
                    Array.ForEach(UlsValues(l), bw.Write);
                    bw.Write(new byte[144]);
                })
                : Text(blocks.SelectMany(b => lines(b).Select((l, i) =>
                    Row(new double[] { b.Phase, b.Wall, i / 2 + 1, i % 2 + 1 }.Concat(UlsValues(l)).ToArray()))));
        }

        /// <summary>
        /// Header of Int16 pairs (wall, lines a block), then for each block its lines, each one after
        /// p, w, k, j. When uniform, every block of a wall must hold the same number of lines.
        /// </summary>
        private static byte[] Table<T>(List<Block> blocks, int walls, Func<Block, List<T>> lines, bool uniform, Action<BinaryWriter, T> write)
        {
            return Bin(bw =>
            {
                for (int w = 1; w <= walls; w++)
                {
                    List<int> counts = blocks.Where(b => b.Wall == w).Select(b => lines(b).Count).Distinct().ToList();
                    if (uniform && counts.Count > 1)
                    {
                        throw new InvalidOperationException($"Binary tables need the same line count in every block of wall {w}");
                    }

                    bw.Write((short)w);
                    bw.Write((short)counts.FirstOrDefault());
                }

                foreach (Block b in blocks)
                {
                    List<T> list = lines(b);
                    for (int i = 0; i < list.Count; i++)
                    {
                        bw.Write((short)b.Phase);
                        bw.Write((short)b.Wall);
                        bw.Write((short)(i / 2 + 1));
                        bw.Write((short)(i % 2 + 1));
                        write(bw, list[i]);
                    }
                }
            });
        }

        private static byte[] Synthesis(List<Block> blocks, Func<Block, double[]> values, bool binary)
        {
            return binary
                ? Bin(bw => blocks.ForEach(b =>
                {
                    bw.Write((short)b.Phase);
                    bw.Write((short)b.Wall);
                    Array.ForEach(values(b), bw.Write);
                }))
                : Text(blocks.Select(b => Row(new double[] { b.Phase, b.Wall }.Concat(values(b)).ToArray())));
        }

        private static byte[] Anchors(List<Anchor> anchors, int maxPhase, bool binary)
        {
            List<Anchor> sorted = anchors.OrderBy(a => a.Phase).ToList();
            if (!binary)
            {
                return Text(sorted.Select(a => Row(a.Phase, a.Type, a.Index, a.Force, a.Moment)));
            }

            int perPhase = sorted.Count(a => a.Phase == 1);
            if (Enumerable.Range(1, maxPhase).Any(p => sorted.Count(a => a.Phase == p) != perPhase) || perPhase * maxPhase != sorted.Count)
            {
                throw new InvalidOperationException("Binary anchor files need one record per anchor in every phase 1..max");
            }

            return Bin(bw => sorted.ForEach(a =>
            {
                bw.Write((short)a.Phase);
                bw.Write((short)a.Type);
                bw.Write((short)a.Index);
                bw.Write(a.Force);
                bw.Write(a.Moment);
            }));
        }

        private static void WriteMiss(BinaryWriter bw, Block b)
        {
            bw.Write((short)b.Phase);
            bw.Write((short)b.Wall);
            Write(bw, b.MissSynthesis, 0, 4);
            bw.Write(new byte[20]);
            Write(bw, b.MissSynthesis, 4, 5);
            bw.Write(new byte[8]);
        }

        private static IEnumerable<string> MissRows(Block b)
        {
            yield return Row(new double[] { b.Phase, b.Wall }.Concat(b.MissSynthesis.Take(4)).ToArray());
            yield return Row(new double[] { b.Phase, b.Wall }.Concat(b.MissSynthesis.Skip(4)).ToArray());
        }

        /// <summary>ok081 (method D) when withFlags, else ok071 (method F): 134 bytes a block.</summary>
        private static void WriteMel(BinaryWriter bw, Block b, double[] v, bool withFlags)
        {
            bw.Write((short)b.Phase);
            bw.Write((short)b.Wall);
            if (withFlags)
            {
                bw.Write((short)v[0]);
                bw.Write((short)v[1]);
                bw.Write((short)v[2]);
                bw.Write(new byte[4]);
                Write(bw, v, 3, 5);
                bw.Write(new byte[4]);
            }
            else
            {
                bw.Write(new byte[10]);
                Write(bw, v, 3, 4);
                bw.Write(new byte[12]);
            }

            Write(bw, v, 8, 3);
            bw.Write(new byte[4]);
            Write(bw, v, 11, 6);
        }

        private static IEnumerable<string> MelRows(Block b, double[] v, bool withFlags)
        {
            double[] head = { b.Phase, b.Wall };
            yield return Row(head.Concat(withFlags ? v.Take(3) : new[] { 0d, 0d }).ToArray());
            yield return Row(head.Concat(v.Skip(3).Take(withFlags ? 5 : 4)).ToArray());
            yield return Row(head.Concat(v.Skip(8).Take(3)).ToArray());
            yield return Row(head.Concat(v.Skip(11)).ToArray());
        }

        private static void WriteKranz(BinaryWriter bw, Block b)
        {
            short[] head = { (short)b.Phase, (short)b.Wall, 1 }; // side 1 = left
            Array.ForEach(head, bw.Write);
            bw.Write((short)b.Kranz.Count);
            foreach (double[] s in b.Kranz)
            {
                Array.ForEach(head, bw.Write);
                bw.Write((short)s[0]);
                bw.Write((short)s[1]);
                bw.Write((short)s[2]);
                Write(bw, s, 3, 17);
            }
        }

        private static IEnumerable<string> KranzRows(Block b)
        {
            return b.Kranz.Select(s => Row(new double[] { b.Phase, b.Wall, 1 }.Concat(s).ToArray()));
        }

        private static void Write(BinaryWriter bw, double[] v, int start, int count)
        {
            for (int i = start; i < start + count; i++)
            {
                bw.Write(v[i]);
            }
        }

        private static byte[] Bin(Action<BinaryWriter> write)
        {
            using (var ms = new MemoryStream())
            {
                using (var bw = new BinaryWriter(ms))
                {
                    write(bw);
                }

                return ms.ToArray();
            }
        }

        private static string Row(params double[] values)
        {
            return string.Join(" ", values.Select(v => v.ToString("G17", CultureInfo.InvariantCulture)));
        }

        private static byte[] Text(IEnumerable<string> lines)
        {
            return Encoding.ASCII.GetBytes(string.Concat(lines.Select(l => l + "\r\n")));
        }

        /// <summary>Results of one phase and wall.</summary>
        public sealed class Block
        {
            internal Block(int phase, int wall)
            {
                (Phase, Wall) = (phase, wall);
            }

            /// <summary>Phase number (ordered index; combination phases follow the project's phases).</summary>
            public int Phase { get; }
            /// <summary>Wall number, 1 or 2.</summary>
            public int Wall { get; }
            /// <summary>SLS lines (ok011).</summary>
            public List<SlsLine> Sls { get; } = new List<SlsLine>();
            /// <summary>ULS lines: ok062 for a MISS wall, ok072 / ok082 for a cantilever (MEL) wall; their characteristic values go to ok021.</summary>
            public List<UlsLine> Uls { get; } = new List<UlsLine>();
            /// <summary>MISS lines of a MEL phase with SSIM result, written to ok062 instead of <see cref="Uls"/>; null = <see cref="Uls"/>.</summary>
            public List<UlsLine> Miss { get; set; }
            /// <summary>ULS lines written to ok072 / ok082 instead of <see cref="Uls"/>; null = <see cref="Uls"/>.</summary>
            public List<UlsLine> Mel { get; set; }
            /// <summary>ok013: passive resultant mobilised left/right, mobilisable left/right, ratio left/right.</summary>
            public double[] SlsSynthesis { get; set; } = new double[6];
            /// <summary>ok023: same six values as <see cref="SlsSynthesis"/>, for the ULS result.</summary>
            public double[] UlsSynthesis { get; set; } = new double[6];
            /// <summary>ok061: passive mobilised Mezt/right, mobilisable Mezt/right, then vertical balance: earth pressure, tie-backs, line loads, wall weight, total.</summary>
            public double[] MissSynthesis { get; set; } = new double[9];
            /// <summary>
            /// ok081 (MEL method D), 17 values: 3 flags (all 0 = method D succeeded), minimal and available
            /// embedment, zero-pressure point, zero-moment point, transition point, counter-thrust,
            /// mobilisable thrust at Zn, mobilisation factor, then vertical balance: earth pressure,
            /// tie-backs, line loads, wall weight, total, inclination factor. ok071 (method F) is written as zeros.
            /// </summary>
            public double[] MelD { get; set; } = new double[17];
            /// <summary>
            /// okz01 situations (left side), 20 values each: situation, tie-back count, block count, spiral angle,
            /// zero-shear level, wall-head distance, soil level, anchor level, anchor inclination, block
            /// weight, wall reaction H/V, thrust H/V, soil reaction H/V, destabilising and reference anchor
            /// force, their design values.
            /// </summary>
            public List<double[]> Kranz { get; } = new List<double[]>();
        }

        /// <summary>One SLS line (level, bending moment, shear, normal force), or the characteristic values of a ULS line; the other columns are written as zeros.</summary>
        public sealed class SlsLine
        {
            /// <summary>Creates a line with level, bending moment, shear and normal force.</summary>
            public SlsLine(double level, double moment, double shear, double normal)
            {
                (Level, Moment, Shear, Normal) = (level, moment, shear, normal);
            }

            /// <summary>Level (z).</summary>
            public double Level { get; }
            /// <summary>Bending moment.</summary>
            public double Moment { get; }
            /// <summary>Shear force.</summary>
            public double Shear { get; }
            /// <summary>Normal force.</summary>
            public double Normal { get; }
        }

        /// <summary>One ULS line (design level, moment, shear, normal force) with its characteristic values; the other columns are written as zeros.</summary>
        public sealed class UlsLine
        {
            /// <summary>Creates a line with level, design bending moment, shear and normal force.</summary>
            public UlsLine(double level, double moment, double shear, double normal)
            {
                (Level, Moment, Shear, Normal) = (level, moment, shear, normal);
            }

            /// <summary>Level (z).</summary>
            public double Level { get; }
            /// <summary>Design bending moment.</summary>
            public double Moment { get; }
            /// <summary>Design shear force.</summary>
            public double Shear { get; }
            /// <summary>Design normal force.</summary>
            public double Normal { get; }
            /// <summary>Characteristic values (ok021); its level is replaced by <see cref="Level"/>; null = zeros.</summary>
            public SlsLine Characteristic { get; set; }
        }

        /// <summary>One anchor force record (ok015 / ok065).</summary>
        public sealed class Anchor
        {
            /// <summary>Creates a record: phase, type 1..7, 1-based index in that type's list, force, moment.</summary>
            public Anchor(int phase, int type, int index, double force, double moment)
            {
                (Phase, Type, Index, Force, Moment) = (phase, type, index, force, moment);
            }

            /// <summary>Phase number.</summary>
            public int Phase { get; }
            /// <summary>1 tie-back, 2 strut, 3 waler, 4 link, 5 fixity, 6 surface support, 7 slab.</summary>
            public int Type { get; }
            /// <summary>1-based index in the ProjectAnchorData list of that type.</summary>
            public int Index { get; }
            /// <summary>Force (not kept for a fixity).</summary>
            public double Force { get; }
            /// <summary>Moment.</summary>
            public double Moment { get; }
        }
    }
}
