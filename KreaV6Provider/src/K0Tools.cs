/*
 * Reads the results of one computation run and stores them on the KRea result objects, by phase,
 * by screen (ecran) and by anchor. Each result comes from one of two sources: fixed-size binary
 * records or whitespace-separated text lines. Binary readers find a record by computing a byte
 * offset from the phase and screen numbers and a fixed record size. They then read the fields in a
 * fixed order, check the phase and screen numbers where the record carries them, and assign
 * values. Text helpers turn one line into a double array and map fixed column indices onto the
 * same properties. The class keeps no state of its own, and every method moves the position of the
 * reader it is given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using KReaBusinessLibraryV6;
using KReaBusinessLibraryV6.Actions;
using KReaBusinessLibraryV6.Resultats;
using KReaBusinessLibraryV6.Serialization;
using Ionic.Zip;
using KReaBusinessLibraryV6.ConvertibleData;
using Phase = KReaBusinessLibraryV6.Phase;
using Project = KReaBusinessLibraryV6.Project;

namespace KreaV6Provider.Krea
{
    /// <summary>
    /// Every binary reader here assumes the little-endian layout used by BinaryReader: Int16 fields
    /// take 2 bytes and doubles take 8. Record sizes are hard-coded, so a field added to a record
    /// shifts every later offset.
    /// </summary>
    internal static class K0Tools
    {
        #region Binaires

        /// <summary>
        /// Returns the lines of one screen for one phase. The file starts with a small header of
        /// line counts; after that, each phase holds all of screen 1's records followed by all of
        /// screen 2's, each record 324 bytes long.
        /// </summary>
        internal static List<LigneResultatsELS> ReadBinaryPhaseok11(BinaryReader b, int numPhase, int numEcran, bool isDoubleEcran)
        {
            List<LigneResultatsELS> lines = new List<LigneResultatsELS>();
            // The first Int16 of the header is skipped; the screen 1 line count is at byte 2, so
            // the stream is at byte 4 after reading it.
            b.BaseStream.Seek(2, SeekOrigin.Begin);
            int nbLignesEcran1 = b.ReadInt16();
            int nbLignesEcran2 = 0;
            // A double-screen file has a second 4-byte header pair, whose last Int16 gives the
            // screen 2 line count; the stream then sits at byte 8. For a single screen,
            // nbLignesEcran2 stays 0, so each phase block holds only screen 1 lines.
            if (isDoubleEcran)
            {
                b.BaseStream.Seek(2, SeekOrigin.Current);
                nbLignesEcran2 = b.ReadInt16();
            }
            // Each 324-byte record is used as 4 bytes checked here, 176 bytes read by
            // ReadBinaryLineok011 and these 144 bytes skipped afterwards.
            long chunkLength = 144;
            // Skips all earlier phases, then screen 1 when screen 2 is asked for. Example: with 10
            // and 8 lines, phase 3 and screen 2, the skip is (3240 + 2592) * 2 + 1 * 10 * 324 =
            // 14904 bytes past the header.
            long blockSizeOK11 = (nbLignesEcran1 * 324L + nbLignesEcran2 * 324L) * (numPhase - 1) + (numEcran - 1) * nbLignesEcran1 * 324L;

            b.BaseStream.Seek(blockSizeOK11, SeekOrigin.Current);

            // Screen 1 reads nbLignesEcran1 records; any other screen number reads nbLignesEcran2
            // records.
            for (int i = 0, index = numEcran == 1 ? nbLignesEcran1 : nbLignesEcran2; i < index; i++)
            {
                // These two Int16 values start the record; ReadBinaryLineok011 then reads the next
                // two Int16 fields itself before the first double.
                int numPhaseTmp = b.ReadInt16();
                int numEcranTmp = b.ReadInt16();
                // A mismatch means the offset arithmetic or the header counts do not fit the file,
                // so the read stops rather than returning lines from the wrong phase or screen.
                if (numPhaseTmp != numPhase || numEcranTmp != numEcran)
                {
                    throw new Exception("Erreur lecture résultat ok11");
                }
                // The call leaves the stream 180 bytes into the record, and the seek below moves
                // it to the start of the next record.
                lines.Add(K0Tools.ReadBinaryLineok011(b));
                b.BaseStream.Seek(chunkLength, SeekOrigin.Current);
            }

            return lines;
        }

        /// <summary>
        /// Reads one 176-byte line in a fixed order: 2 Int16, 5 doubles, 2 Int16 soil states, 13
        /// doubles, 16 skipped bytes, then 1 double. When atPos is -1, reading starts at the
        /// current position; any other value is an absolute offset.
        /// </summary>
        internal static LigneResultatsELS ReadBinaryLineok011(BinaryReader b, long atPos = -1)
        {
            if (atPos != -1)
            {
                b.BaseStream.Seek(atPos, SeekOrigin.Begin);
            }
            // numPhase and numEcran are read only to advance the stream and are not checked here.
            int numPhase = b.ReadInt16();
            int numEcran = b.ReadInt16();
            double z = b.ReadDouble();
            double rot = b.ReadDouble();
            double depl = b.ReadDouble();
            double minf = b.ReadDouble();
            double tran = b.ReadDouble();
            int etatG = b.ReadInt16();
            int etatD = b.ReadInt16();
            double pini = b.ReadDouble();
            double poutf = b.ReadDouble();
            double pg = b.ReadDouble();
            double pd = b.ReadDouble();
            double eg = b.ReadDouble();
            double ed = b.ReadDouble();
            double cg = b.ReadDouble();
            double cd = b.ReadDouble();
            double reactAncrage = b.ReadDouble();
            double voute = b.ReadDouble();
            double nor = b.ReadDouble();
            double valeurSupplementaire1 = b.ReadDouble();
            double valeurSupplementaire2 = b.ReadDouble();
            // These 16 bytes sit between the second extra value and the last double and are not
            // loaded.
            b.BaseStream.Seek(16, SeekOrigin.Current);
            double buteeMobMezt = b.ReadDouble();
            return new LigneResultatsELS(z, rot, depl, minf, tran, etatG, etatD, pini, poutf, pg, pd, eg, ed, cg, cd, reactAncrage, voute, nor, valeurSupplementaire1, valeurSupplementaire2, buteeMobMezt);
        }

        /// <summary>
        /// Copies the six passive-pressure resultants of one phase and screen into an ELS result.
        /// The file has no header and holds one 52-byte record per screen for each phase: 2 Int16
        /// plus 6 doubles.
        /// </summary>
        internal static void ReadBinaryPhaseok13(BinaryReader b, ResultatsELS resultats, int numPhase, int numEcran, bool isDoubleEcran)
        {
            b.BaseStream.Seek(0, SeekOrigin.Begin);
            // Records per phase: 2 when there are two screens, otherwise 1.
            int step = isDoubleEcran ? 2 : 1;
            // Example: a double screen with phase 3 and screen 2 starts at 52 * (2 * 2 + 1) = 260.
            // Because the stream was first set to 0, this relative seek gives an absolute offset.
            long start = 52L * (step * (numPhase - 1) + numEcran - 1);
            b.BaseStream.Seek(start, SeekOrigin.Current);
            int numEcranTmp = 0;
            // numEcranTmp is read right after the phase number; both are compared below before any
            // value is taken.
            int numPhaseTmp = b.ReadInt16();
            numEcranTmp = b.ReadInt16();
            if (numPhaseTmp != numPhase || numEcranTmp != numEcran)
            {
                throw new Exception("Erreur lecture résultat ok13");
            }
            // The six doubles come in the same order as columns 2 to 7 used by
            // Setok013LineToResultat.
            resultats.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = b.ReadDouble();
            resultats.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = b.ReadDouble();
            resultats.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = b.ReadDouble();
            resultats.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = b.ReadDouble();
            resultats.RapportButeesCaracteristiquesGauche.Value = b.ReadDouble();
            resultats.RapportButeesCaracteristiquesDroite.Value = b.ReadDouble();
            // ActualiseCoteButee is called only after all six values have been written.
            resultats.ActualiseCoteButee();
        }

        /// <summary>
        /// Loads the MEL checks for a console screen (EcranConsole) from 134-byte records.
        /// Non-console phases, and results whose screen is marked EcranConsole, are left unchanged.
        /// resultatsDest must be a ResultatsELUMEL, or the cast throws InvalidCastException.
        /// </summary>
        internal static void ChargeResultatsELU_ChargeTableauxok071(BinaryReader b, Phase iPhase, ResultatsELU resultatsDest, int numEcran, int numeroPhase)
        {
            if (iPhase.EcranConsole)
            {
                ActionCoefficientMEL mel = ActionHelper.GetActionMEL(iPhase);
                ResultatsELUMEL r = (ResultatsELUMEL)resultatsDest;
                // When MethodeD was selected and ChargeResultatsELU_ChargeTableauxok081 has
                // already set MethodeDReussie, those values are kept and this file is not read.
                if (mel != null && mel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD)
                {
                    if (r.VerifDefButMEL.MethodeDReussie)
                    {
                        return;
                    }
                }
                // Records per phase: 1 by default and 2 for a MultiP project.
                int extraLignes = 1;
                if (iPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == KReaBusinessLibraryV6.DonneesInitiales.EnumTypeProjet.MultiP)
                {
                    extraLignes = 2;
                }
                // The record is used as 8 bytes of Int16, 6 skipped, 4 doubles, 12 skipped, 3
                // doubles, 4 skipped and 6 doubles, which makes 134 bytes.
                long step = 134L;
                // There is no header, so the offset is absolute. Example: a MultiP project with
                // phase 3 and screen 2 gives 2 * 134 * 2 + 134 = 670.
                long start = extraLignes * step * (numeroPhase - 1) + (numEcran - 1) * step;
                b.BaseStream.Seek(start, SeekOrigin.Begin);
                int numPhaseTmp = b.ReadInt16();
                int numEcranTmp = b.ReadInt16();
                // The phase, screen and two following Int16 values are read only to move forward;
                // nothing checks them against the requested phase.
                int unk = b.ReadInt16();
                int nbCouches = b.ReadInt16();
                b.BaseStream.Seek(6, SeekOrigin.Current);
                r.VerifDefButMEL.FicheMinimale.Value = b.ReadDouble();
                r.VerifDefButMEL.FicheDisponible.Value = b.ReadDouble();
                r.VerifDefButMEL.PointPressionNulle.Value = b.ReadDouble();
                r.VerifDefButMEL.PointMomentNul.Value = b.ReadDouble();
                b.BaseStream.Seek(12, SeekOrigin.Current);
                r.VerifDefButMEL.ContreButeeEquilibreEffortsHorizontaux.Value = b.ReadDouble();
                r.VerifDefButMEL.ContreButeeMobilisableZn.Value = b.ReadDouble();
                r.VerifDefButMEL.FacteurMobilisation.Value = b.ReadDouble();
                b.BaseStream.Seek(4, SeekOrigin.Current);
                r.VerifBilanVertMEL.ResultanteVerticalPressionTerres.Value = b.ReadDouble();
                r.VerifBilanVertMEL.ResultanteVerticalEffortsTirants.Value = b.ReadDouble();
                r.VerifBilanVertMEL.ResultanteVerticalEffortsLineaires.Value = b.ReadDouble();
                r.VerifBilanVertMEL.PoidsEcran.Value = b.ReadDouble();
                r.VerifBilanVertMEL.ResultanteEffortsVerticaux.Value = b.ReadDouble();
                r.VerifBilanVertMEL.FacteurCorrecteurInclinaison.Value = b.ReadDouble();
            }
        }

        /// <summary>
        /// Reads the MethodeD check for a console screen. The record layout and offsets are the
        /// same as for ChargeResultatsELU_ChargeTableauxok071, but here the header also decides
        /// whether the method succeeded.
        /// </summary>
        internal static void ChargeResultatsELU_ChargeTableauxok081(BinaryReader b, Phase iPhase, ResultatsELU resultatsDest, int numEcran, int numeroPhase)
        {
            if (iPhase.EcranConsole)
            {
                ActionCoefficientMEL mel = ActionHelper.GetActionMEL(iPhase);
                ResultatsELUMEL r = (ResultatsELUMEL)resultatsDest;
                // Nothing is read unless the MEL action exists and uses MethodeD, so
                // MethodeDReussie keeps its earlier value in every other case.
                if (mel != null && mel.CalculMEL == ActionCoefficientMEL.EnumCalculMEL.MethodeD)
                {
                    // Records per phase: 1, or 2 for a MultiP project, exactly as in the ok071
                    // reader, so both files are addressed the same way.
                    int extraLignes = 1;
                    if (iPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet == KReaBusinessLibraryV6.DonneesInitiales.EnumTypeProjet.MultiP)
                    {
                        extraLignes = 2;
                    }
                    long step = 134L;
                    long start = extraLignes * step * (numeroPhase - 1) + (numEcran - 1) * step;
                    b.BaseStream.Seek(start, SeekOrigin.Begin);
                    int numPhaseTmp = b.ReadInt16();
                    int numEcranTmp = b.ReadInt16();
                    int unk0 = b.ReadInt16();
                    int unk1 = b.ReadInt16();
                    int unk2 = b.ReadInt16();
                    // Success means the three Int16 status values add up to 0. Example: 0, 0, 0
                    // succeeds, while 0, 1, 0 does not.
                    r.VerifDefButMEL.MethodeDReussie = (unk0 + unk1 + unk2) == 0;
                    // When the method fails, the rest of the record is not read and the values
                    // already stored are left as they were.
                    if (r.VerifDefButMEL.MethodeDReussie)
                    {
                        b.BaseStream.Seek(4, SeekOrigin.Current);
                        r.VerifDefButMEL.FicheMinimale.Value = b.ReadDouble();
                        r.VerifDefButMEL.FicheDisponible.Value = b.ReadDouble();
                        r.VerifDefButMEL.PointPressionNulle.Value = b.ReadDouble();
                        r.VerifDefButMEL.PointMomentNul.Value = b.ReadDouble();
                        r.VerifDefButMEL.PointTransition.Value = b.ReadDouble();
                        b.BaseStream.Seek(4, SeekOrigin.Current);
                        r.VerifDefButMEL.ContreButeeEquilibreEffortsHorizontaux.Value = b.ReadDouble();
                        r.VerifDefButMEL.ContreButeeMobilisableZn.Value = b.ReadDouble();
                        r.VerifDefButMEL.FacteurMobilisation.Value = b.ReadDouble();
                        b.BaseStream.Seek(4, SeekOrigin.Current);
                        r.VerifBilanVertMEL.ResultanteVerticalPressionTerres.Value = b.ReadDouble();
                        r.VerifBilanVertMEL.ResultanteVerticalEffortsTirants.Value = b.ReadDouble();
                        r.VerifBilanVertMEL.ResultanteVerticalEffortsLineaires.Value = b.ReadDouble();
                        r.VerifBilanVertMEL.PoidsEcran.Value = b.ReadDouble();
                        r.VerifBilanVertMEL.ResultanteEffortsVerticaux.Value = b.ReadDouble();
                        r.VerifBilanVertMEL.FacteurCorrecteurInclinaison.Value = b.ReadDouble();
                    }
                }
            }
        }
        /// <summary>
        /// Loads the MISS passive-pressure and vertical-balance checks for non-console screens from
        /// 104-byte records. The record is used as 4 bytes, 4 doubles, 20 skipped bytes and 5
        /// doubles, which makes 96 bytes; the last 8 bytes are not read.
        /// </summary>
        internal static void ChargeResultatsELU_ChargeTableauxok061(BinaryReader b, Phase iPhase, ResultatsELU resultatsDest, EnumCoteParoi cotebutee, int numEcran, int numeroPhase)
        {
            // Console phases return without reading or changing anything, so they never reach the
            // cast to ResultatsELUMISS.
            long step = 104L;
            if (!iPhase.EcranConsole)
            {
                ResultatsELUMISS r = (ResultatsELUMISS)resultatsDest;
                // The passive-pressure side is stored before the record is read, because the
                // branch below picks the left or right columns from it.
                r.CoteButee = cotebutee;
                int extraLignes = 1;

                if (iPhase.ParentPhasage.ParentDonneesProjet.ParentProject.ProjectOptions.TypeProjet ==
                    KReaBusinessLibraryV6.DonneesInitiales.EnumTypeProjet.MultiP)
                {
                    extraLignes = 2;
                }

                // This uses the same absolute addressing as the MEL readers: 1 record per phase,
                // or 2 for MultiP. Example: phase 2, screen 1 and a non-MultiP project gives 104.
                long start = extraLignes * step * (numeroPhase - 1) + (numEcran - 1) * step;
                b.BaseStream.Seek(start, SeekOrigin.Begin);
                int numPhaseTmp = b.ReadInt16();
                int numEcranTmp = b.ReadInt16();
                // The record holds both sides, left first for each pair (mobilised left, mobilised
                // right, mobilisable left, mobilisable right), and only one side is kept.
                double butResultanteButeMobMezt = b.ReadDouble();
                double butResultanteButeMobDroit = b.ReadDouble();
                double butResultanteButeMobilisableMezt = b.ReadDouble();
                double butResultanteButeMobilisableDroit = b.ReadDouble();
                // Any side other than Gauche takes the right-hand values.
                if (r.CoteButee == EnumCoteParoi.Gauche)
                {
                    r.VerifDefButMISS.ValeurCalculResultanteButeeMobilisee.Value = butResultanteButeMobMezt;
                    r.VerifDefButMISS.ValeurCalculResultanteButeeMobilisable.Value = butResultanteButeMobilisableMezt;
                }
                else
                {
                    r.VerifDefButMISS.ValeurCalculResultanteButeeMobilisee.Value = butResultanteButeMobDroit;
                    r.VerifDefButMISS.ValeurCalculResultanteButeeMobilisable.Value = butResultanteButeMobilisableDroit;
                }

                // These 20 bytes lie between the passive-pressure values and the vertical balance
                // and are not loaded.
                b.BaseStream.Seek(20, SeekOrigin.Current);

                r.VerifBilanVertMISS.ResultanteVerticalPressionTerres.Value = b.ReadDouble();
                r.VerifBilanVertMISS.ResultanteVerticalEffortsTirants.Value = b.ReadDouble();
                r.VerifBilanVertMISS.ResultanteVerticalEffortsLineaires.Value = b.ReadDouble();
                r.VerifBilanVertMISS.PoidsEcran.Value = b.ReadDouble();
                r.VerifBilanVertMISS.ResultanteEffortsVerticaux.Value = b.ReadDouble();
            }
        }

        /// <summary>
        /// Reads every anchor force and moment of one phase and sorts each into the dictionary of
        /// screen 1, screen 2 or both. The file has no header and holds 22-byte records: 3 Int16
        /// and 2 doubles. Each phase contains one record per anchor counted by ProjectAnchorData.
        /// </summary>
        internal static void ReadBinaryPhaseok1525(BinaryReader b, Project project, SerializableDictionary<KReaBusinessLibraryV6.Actions.KReaAction, ResultatsEffortsAncrage> resEcran1, SerializableDictionary<KReaBusinessLibraryV6.Actions.KReaAction, ResultatsEffortsAncrage> resEcran2, int numPhase)
        {
            ProjectAnchorData anchorsData = new ProjectAnchorData(project);
            int nbAnc = anchorsData.AncragesCount;
            // Example: 5 anchors and phase 3 start at (3 - 1) * 5 * 22 = 220. The product is
            // computed as an int.
            int chunkSize = (numPhase - 1) * nbAnc * 22;
            b.BaseStream.Seek(chunkSize, SeekOrigin.Begin);
            // Exactly nbAnc records are read; a wrong phase number stops the load with an
            // exception.
            for (int index = 0, index1 = nbAnc; index < index1; index++)
            {
                int numPhaseTmp = b.ReadInt16();
                if (numPhaseTmp != numPhase)
                {
                    throw new Exception("Erreur lecture résultat ok1525");
                }
                int typeAncrage = b.ReadInt16();
                int iDAncrage = b.ReadInt16();
                double fAnc = b.ReadDouble();
                double mAnc = b.ReadDouble();
                Tuple<KReaBusinessLibraryV6.Actions.KReaAction, ResultatsEffortsAncrage> result = GetResultatAncrageFromok015(typeAncrage, iDAncrage, fAnc, mAnc, anchorsData);
                // Types 4 and 7 go into both dictionaries, and both entries hold the same
                // ResultatsEffortsAncrage object. Other anchors go to screen 1 only when their
                // action belongs to project.DonneesProjet1, and to screen 2 otherwise.
                if (typeAncrage == 4 || typeAncrage == 7)
                {
                    resEcran1.Add(result.Item1, result.Item2);
                    resEcran2.Add(result.Item1, result.Item2);
                }
                else if (((result.Item1.ParentPhase.ParentPhasage.ParentDonneesProjet).Equals(project.DonneesProjet1) ? 1 : 2) == 1)
                    resEcran1.Add(result.Item1, result.Item2);
                else
                    resEcran2.Add(result.Item1, result.Item2);
            }
        }

        // ELU Binaries

        internal static void ChargeBinaryResultatsELUPhase(ZipFile zip1, int numPhase, int iEcr, ResultatsELU resultats,
                                                bool enConsole, bool methodeDOK, bool isDouble, bool isMelWithMiss)
        {
            // Fills resultats.LignesResultats for one phase and screen from the ELU file chosen by
            // GetELUFilename. That file uses the same header and phase/screen layout as the ok11
            // reader, with 296-byte records. Console screens use the MEL line reader and the
            // others use the ok062 reader. When isMelWithMiss is set, MISS values are then added
            // on top of the lines just loaded.
            string fileName = GetELUFilename(enConsole, methodeDOK);
            // The entry is found by exact file name. If it is missing, e is null and the Extract
            // call fails.
            ZipEntry e = zip1.FindFirst(item => item.FileName == fileName);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                e.Extract(memoryStream);
                // The entry is unpacked into memory and the position is reset to 0, because the
                // offsets below are computed from the start of the file.
                memoryStream.Position = 0L;
                using (BinaryReader b = new BinaryReader(memoryStream))
                {
                    // The header is the same as for ReadBinaryPhaseok11: a count at byte 2, plus a
                    // second count at byte 6 for a double screen.
                    b.BaseStream.Seek(2, SeekOrigin.Begin);
                    int nbligne = b.ReadInt16();
                    int nbligneDouble = 0;

                    if (isDouble)
                    {
                        b.BaseStream.Seek(2, SeekOrigin.Current);
                        nbligneDouble = b.ReadInt16();
                    }
                    long chunkLength = 296L;
                    // Each record is 4 bytes checked here plus the 292 bytes consumed by the line
                    // reader, which makes 296. Example: 20 and 0 lines with phase 2 and screen 1
                    // gives 20 * 296 = 5920 bytes past the header.
                    long blockSizeOk06 = (nbligne * chunkLength + nbligneDouble * chunkLength) * (numPhase - 1) + (iEcr - 1) * nbligne * chunkLength;

                    b.BaseStream.Seek(blockSizeOk06, SeekOrigin.Current);

                    int numEcranTmp = 0;

                    // Lines are appended, so any lines already in LignesResultats stay in front of
                    // the new ones.
                    for (int index = 0, index1 = iEcr == 1 ? nbligne : nbligneDouble; index < index1; index++)
                    {
                        int numPhaseTmp = b.ReadInt16();
                        numEcranTmp = b.ReadInt16();
                        if (numPhaseTmp != numPhase || numEcranTmp != iEcr)
                        {
                            throw new Exception("Erreur lecture résultat " + fileName);
                        }

                        // ReadBinaryLineok0782 returns the MEL line type, and the cast stores it
                        // in the general ELU list.
                        if (enConsole)
                        {
                            resultats.LignesResultats.Add((LigneResultatsELU)ReadBinaryLineok0782(b));
                        }
                        else
                        {
                            resultats.LignesResultats.Add(ReadBinaryLineok062(b));
                        }
                    }

                    // This must run after the loop, because the MISS loader aligns its values with
                    // the lines that were just added.
                    if (isMelWithMiss)
                    {
                            K0Tools.LoadMissValuesForMEL(zip1, numPhase, iEcr, isDouble, resultats);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the MISS lines of the same phase and screen from file.ok062 and copies their
        /// normal force, shear and moment into N_Miss, V_Miss and MMiss of the lines already
        /// loaded. It matches the two lists by level (Niveau) and interpolates any loaded lines
        /// that have no MISS line of their own.
        /// </summary>
        private static void LoadMissValuesForMEL(ZipFile zip1, int numPhase, int iEcr, bool isDouble, ResultatsELU resultats)
        {
            // This file uses the same header and record layout as the ok062 branch of
            // ChargeBinaryResultatsELUPhase, so the offset code below is the same.
            string fileName = "file.ok062";
            ZipEntry e = zip1.FindFirst(item => item.FileName == fileName);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                e.Extract(memoryStream);
                memoryStream.Position = 0L;
                using (BinaryReader b = new BinaryReader(memoryStream))
                {
                    b.BaseStream.Seek(2, SeekOrigin.Begin);
                    int nbligne = b.ReadInt16();
                    int nbligneDouble = 0;

                    if (isDouble)
                    {
                        b.BaseStream.Seek(2, SeekOrigin.Current);
                        nbligneDouble = b.ReadInt16();
                    }
                    long chunkLength = 296L;
                    long blockSizeOk06 = (nbligne * chunkLength + nbligneDouble * chunkLength) * (numPhase - 1) + (iEcr - 1) * nbligne * chunkLength;

                    b.BaseStream.Seek(blockSizeOk06, SeekOrigin.Current);

                    int numEcranTmp = 0;
                    // index walks the MISS records; index2 walks the loaded lines, which may hold
                    // more levels than the MISS file. previousIndex2 is the last matched line, and
                    // -1 means no line has matched yet.
                    int index1 = iEcr == 1 ? nbligne : nbligneDouble;
                    int index2 = 0;
                    int previousIndex2 = -1;
                    bool requireInterpolation = false;

                    for (int index = 0; index < index1; index++)
                    {
                        int numPhaseTmp = b.ReadInt16();
                        numEcranTmp = b.ReadInt16();
                        if (numPhaseTmp != numPhase || numEcranTmp != iEcr)
                        {
                            throw new Exception("Erreur lecture résultat " + fileName);
                        }

                        LigneResultatsELU missLine = ReadBinaryLineok062(b);
                        // Precondition: each MISS level must appear among the loaded lines at or
                        // after index2. If it does not, the search below runs past the end of the
                        // list and throws.
                        if (!resultats.LignesResultats[index2].Niveau.IsSameValue(missLine.Niveau))
                        {
                            requireInterpolation = true;
                            // Every loaded line skipped here has no MISS counterpart and is filled
                            // by interpolation once its two neighbours are matched.
                            while (!resultats.LignesResultats[index2].Niveau.IsSameValue(missLine.Niveau)) { index2++; }
                        }

                        // The MISS design values (ValeurCalcul) are stored as this line's MISS
                        // fields.
                        LigneResultatsELU r = resultats.LignesResultats[index2];
                        r.N_Miss.Value = missLine.ValeurCalculEffortNormal.Value;
                        r.V_Miss.Value = missLine.ValeurCalculEffortTranchant.Value;
                        r.MMiss.Value = missLine.ValeurCalculMomentFlechissant.Value;

                        if (requireInterpolation && previousIndex2 >= 0)
                        {
                            LigneResultatsELU prevL = resultats.LignesResultats[previousIndex2];
                            LigneResultatsELU nextL = resultats.LignesResultats[index2];
                            // Each interpolation uses the line's own level together with the two
                            // matched lines on either side of it.
                            for (int j = previousIndex2 + 1; j < index2; j++) //Excluding prev and next lines
                            {
                                resultats.LignesResultats[j].InterpolateField(n => n.N_Miss, resultats.LignesResultats[j].Niveau.Value, prevL, nextL);
                                resultats.LignesResultats[j].InterpolateField(n => n.V_Miss, resultats.LignesResultats[j].Niveau.Value, prevL, nextL);
                                resultats.LignesResultats[j].InterpolateField(n => n.MMiss, resultats.LignesResultats[j].Niveau.Value, prevL, nextL);
                            }

                            requireInterpolation = false;
                        }

                        // The next search starts just after the matched line, so a level that
                        // appears twice in the loaded list pairs with successive MISS records.
                        previousIndex2 = index2;
                        index2 += 1;
                    }

                    // index2 continues from where the matching stopped. Only trailing lines whose
                    // level equals the previous line's level (within 1e-6) are changed; every
                    // other trailing line keeps its MISS fields.
                    for (; index2 < resultats.LignesResultats.Count; index2++)
                    {
                        if (Math.Abs(resultats.LignesResultats[index2 - 1].Niveau.Value - resultats.LignesResultats[index2].Niveau.Value) < 0.000001)
                        {
                            LigneResultatsELU r = resultats.LignesResultats[index2];
                            // The values come from the previous line's ValeurCalcul fields, not
                            // from its MISS fields.
                            r.N_Miss.Value = resultats.LignesResultats[index2 - 1].ValeurCalculEffortNormal.Value;
                            r.V_Miss.Value = resultats.LignesResultats[index2 - 1].ValeurCalculEffortTranchant.Value;
                            r.MMiss.Value = resultats.LignesResultats[index2 - 1].ValeurCalculMomentFlechissant.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the entry name: file.ok082 for a console screen when MethodeD succeeded,
        /// file.ok072 for any other console screen, and file.ok062 when the screen is not console.
        /// </summary>
        internal static string GetELUFilename(bool enConsole, bool methodeDOK)
        {
            string fileName;
            if (enConsole)
            {
                if (methodeDOK)
                {
                    fileName = "file.ok082";
                }
                else
                {
                    fileName = "file.ok072";
                }
            }
            else
            {
                fileName = "file.ok062";
            }
            return fileName;
        }

        /// <summary>
        /// Reads one 292-byte MEL line: 2 Int16, 18 doubles, and 144 skipped bytes. The doubles
        /// come in the same order as columns 4 to 21 used by Getok0782LineToResultat. When atPos is
        /// -1, reading starts at the current position.
        /// </summary>
        internal static LigneResultatsELUMEL ReadBinaryLineok0782(BinaryReader b, long atPos = -1)
        {
            if (atPos != -1)
            {
                b.BaseStream.Seek(atPos, SeekOrigin.Begin);
            }
            // numPhase and numEcran are read only to move forward; the caller has already checked
            // the copies just before them.
            int numPhase = b.ReadInt16();
            int numEcran = b.ReadInt16();
            double z = b.ReadDouble();
            double rot = b.ReadDouble();
            double depl = b.ReadDouble();
            double minf = b.ReadDouble();
            double tran = b.ReadDouble();
            double nor = b.ReadDouble();
            double eg = b.ReadDouble();
            double ed = b.ReadDouble();
            double cg = b.ReadDouble();
            double cd = b.ReadDouble();
            double reactionAncrage = b.ReadDouble();
            double pini = b.ReadDouble();
            double pgMobMEL = b.ReadDouble();
            double pdMobMEL = b.ReadDouble();
            double valeurSupplementaire = b.ReadDouble();
            double pVertCoPoussee = b.ReadDouble();
            double pVertCoButee = b.ReadDouble();
            double valeurFinale = b.ReadDouble();
            // The last 144 bytes of the line are skipped, so the next read starts at the next
            // record.
            b.BaseStream.Seek(16 + 128, SeekOrigin.Current);
            LigneResultatsELUMEL r = new LigneResultatsELUMEL(z, rot, depl, minf, tran, nor, eg, ed, cg, cd, reactionAncrage, pini, pgMobMEL, pdMobMEL, valeurSupplementaire, valeurFinale)
            {
                PressionVerticaleTerresCotePoussee = { Value = pVertCoPoussee },
                PressionVerticaleTerresCoteButee = { Value = pVertCoButee }
            };
            return r;
        }

        /// <summary>
        /// Has the same 292-byte layout and field order as ReadBinaryLineok0782, but builds the
        /// general ELU line type. It is used both for non-console screens and by the MISS loader.
        /// </summary>
        internal static LigneResultatsELU ReadBinaryLineok062(BinaryReader b, long atPos = -1)
        {
            if (atPos != -1)
            {
                b.BaseStream.Seek(atPos, SeekOrigin.Begin);
            }
            int numPhase = b.ReadInt16();
            int numEcran = b.ReadInt16();
            double cote = b.ReadDouble();
            double rot = b.ReadDouble();
            double depl = b.ReadDouble();
            double mInf = b.ReadDouble();
            double tran = b.ReadDouble();
            double nor = b.ReadDouble();
            double eg = b.ReadDouble();
            double ed = b.ReadDouble();
            double cg = b.ReadDouble();
            double cd = b.ReadDouble();
            double reactionAncrage = b.ReadDouble();
            double pini = b.ReadDouble();
            double pgMob = b.ReadDouble();
            double pdMob = b.ReadDouble();
            double valeurSupplementaire = b.ReadDouble();
            double vertTerreCoPoussee = b.ReadDouble();
            double vertTerResCoButee = b.ReadDouble();
            double valeurFinale = b.ReadDouble();
            // Skipping 144 bytes keeps the 296-byte record stride that
            // ChargeBinaryResultatsELUPhase relies on.
            b.BaseStream.Seek(16 + 128, SeekOrigin.Current);
            LigneResultatsELU r = new LigneResultatsELU(cote, rot, depl, mInf, tran, nor, eg, ed, cg, cd, reactionAncrage,
                    pini, pgMob, pdMob, valeurSupplementaire, valeurFinale)
            {
                PressionVerticaleTerresCotePoussee = { Value = vertTerreCoPoussee },
                PressionVerticaleTerresCoteButee = { Value = vertTerResCoButee }
            };

            return r;
        }

        /// <summary>
        /// Updates an existing line in place instead of creating one. Reading starts at the level
        /// value, so the caller must first position the stream there, or pass atPos. The fields
        /// match the text columns used by Setok021LineToResultat: doubles for columns 4 to 8, Int16
        /// states, 80 skipped bytes, and so on.
        /// </summary>
        internal static void ReadBinaryLineToResultat(BinaryReader b, LigneResultatsELU resultats, long atPos = -1)
        {
            if (atPos != -1)
            {
                b.BaseStream.Seek(atPos, SeekOrigin.Begin);
            }
            // This value is checked against the line's level before anything else is written, so a
            // misaligned record leaves the line unchanged.
            double z = b.ReadDouble();

            // The comparison is exact floating-point equality, so the file must hold the level
            // with the same bits as Niveau.
            if (resultats.Niveau.Value != z)
            {
                throw new ArgumentOutOfRangeException($"Reading value z={z} instead of z={resultats.Niveau.Value} in file 12 for phase {-1}");
            }

            resultats.Rotation.Value = b.ReadDouble();
            resultats.Deplacement.Value = b.ReadDouble();
            resultats.ValeurCaracteristiqueMomentFlechissant.Value = b.ReadDouble();
            resultats.ValeurCaracteristiqueEffortTranchant.Value = b.ReadDouble();
            resultats.EtatSolGauche = LigneResultatsELS.GetEtatFromInt(b.ReadInt16());
            resultats.EtatSolDroite = LigneResultatsELS.GetEtatFromInt(b.ReadInt16());
            // 80 bytes are ten doubles, the place of text columns 11 to 20, which are not loaded.
            b.BaseStream.Seek(80, SeekOrigin.Current);
            resultats.ValeurCaracteristiqueEffortDeVoute.Value = b.ReadDouble();
            resultats.PressionInitialeTerresGauche.Value = b.ReadDouble();
            resultats.PressionInitialeTerresDroite.Value = b.ReadDouble();
            // 16 bytes are two doubles, the place of text columns 24 and 25.
            b.BaseStream.Seek(16, SeekOrigin.Current);
            resultats.ValeurCaracteristiqueEffortNormal.Value = b.ReadDouble();
            // The trailing 144 bytes are skipped so the stream ends at the start of the next
            // record.
            b.BaseStream.Seek(128+16, SeekOrigin.Current);
        }

        /// <summary>
        /// Fills a Kranz balance line from 3 Int16 values and 17 doubles, in the same order as
        /// columns 3 to 22 of ChargeResultatsELUKRZ. When atPos is -1, reading starts at the
        /// current position.
        /// </summary>
        internal static void ReadBinaryLineELUKRZ(BinaryReader b, LigneVerifBilanKranz ligneKrz, long atPos = -1)
        {
            if (atPos != -1)
            {
                b.BaseStream.Seek(atPos, SeekOrigin.Begin);
            }
            // The three counts are stored as they are read, with no range check.
            ligneKrz.Situation = b.ReadInt16();
            ligneKrz.NbTirants = b.ReadInt16();
            ligneKrz.NbBlocs = b.ReadInt16();
            ligneKrz.AngleSpirale.Value = b.ReadDouble();
            ligneKrz.NiveauPointEffortTranchantNul.Value = b.ReadDouble();
            ligneKrz.DistanceProjectionVerticaleTeteEcran.Value = b.ReadDouble();
            ligneKrz.NiveauSol.Value = b.ReadDouble();
            ligneKrz.NiveauPointAncrageTirant.Value = b.ReadDouble();
            ligneKrz.InclinaisonAncrage.Value = b.ReadDouble();
            ligneKrz.PoidsTotalMassif.Value = b.ReadDouble();
            ligneKrz.ComposanteHorizontaleReactionEcran.Value = b.ReadDouble();
            ligneKrz.ComposanteVerticaleReactionEcran.Value = b.ReadDouble();
            ligneKrz.ComposanteHorizontaleEffortPoussee.Value = b.ReadDouble();
            ligneKrz.ComposanteVerticaleEffortPoussee.Value = b.ReadDouble();
            ligneKrz.ComposanteHorizontaleReactionSol.Value = b.ReadDouble();
            ligneKrz.ComposanteVerticaleReactionSol.Value = b.ReadDouble();
            ligneKrz.ValeurEffortAncrageDestabilisant.Value = b.ReadDouble();
            ligneKrz.ValeurEffortAncrageReference.Value = b.ReadDouble();
            ligneKrz.ValeurCalculEffortAncrageDestabilisant.Value = b.ReadDouble();
            ligneKrz.ValeurCalculEffortAncrageReference.Value = b.ReadDouble();
        }

        #endregion

        #region Krz

        /// <summary>
        /// This is the text version of ReadBinaryLineToResultat: the same checks and assignments,
        /// but taken from an already parsed line of columns.
        /// </summary>
        internal static void Setok021LineToResultat(double[] ligne, LigneResultatsELU resultats)
        {
            // Column 0 holds the phase number, which is used only in the error message.
            int numPhaseTmp = Convert.ToInt32(ligne[0]);
            // The level check is exact equality against column 4, the same as in the binary
            // version.
            if (resultats.Niveau.Value != ligne[4])
            {
                throw new ArgumentOutOfRangeException($"Reading value z={ligne[4]} " +
                                                      $"instead of z={resultats.Niveau.Value} in file 12 for phase {numPhaseTmp}");
            }

            resultats.Rotation.Value = ligne[5];
            resultats.Deplacement.Value = ligne[6];
            resultats.ValeurCaracteristiqueMomentFlechissant.Value = ligne[7];
            resultats.ValeurCaracteristiqueEffortTranchant.Value = ligne[8];
            resultats.EtatSolGauche = LigneResultatsELS.GetEtatFromInt((int)ligne[9]);
            resultats.EtatSolDroite = LigneResultatsELS.GetEtatFromInt((int)ligne[10]);
            // Columns 11 to 20, 24 and 25 are not used.
            resultats.ValeurCaracteristiqueEffortDeVoute.Value = ligne[21];
            resultats.PressionInitialeTerresGauche.Value = ligne[22];
            resultats.PressionInitialeTerresDroite.Value = ligne[23];
            resultats.ValeurCaracteristiqueEffortNormal.Value = ligne[26];
        }

        /// <summary>
        /// The columns match the six doubles of a binary ok13 record: columns 2 and 3 hold
        /// mobilised left and right, 4 and 5 mobilisable left and right, 6 and 7 the ratios.
        /// </summary>
        internal static void Setok013LineToResultat(double[] ligne, ResultatsELS resultats)
        {
            resultats.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value = ligne[2];
            resultats.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value = ligne[3];
            resultats.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value = ligne[4];
            resultats.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value = ligne[5];
            resultats.RapportButeesCaracteristiquesGauche.Value = ligne[6];
            resultats.RapportButeesCaracteristiquesDroite.Value = ligne[7];
            // ActualiseCoteButee is called only after all six values have been written.
            resultats.ActualiseCoteButee();
        }

        /// <summary>
        /// Does for an ELU result what Setok013LineToResultat does for an ELS result, with the same
        /// column mapping and final call.
        /// </summary>
        internal static void Setok023LineToResultat(double[] ligne, ResultatsELU resultats)
        {
            resultats.ValeurCaracteristiqueResultanteButeeMobiliseeGauche.Value= ligne[2];
            resultats.ValeurCaracteristiqueResultanteButeeMobiliseeDroite.Value= ligne[3];
            resultats.ValeurCaracteristiqueResultanteButeeMobilisableGauche.Value= ligne[4];
            resultats.ValeurCaracteristiqueResultanteButeeMobilisableDroite.Value= ligne[5];
            resultats.RapportButeesCaracteristiquesGauche.Value= ligne[6];
            resultats.RapportButeesCaracteristiquesDroite.Value= ligne[7];
            resultats.ActualiseCoteButee();
        }

        /// <summary>
        /// Resolves an anchor from its type code and 1-based index, then wraps its force and
        /// moment. The mapping is 1 Tirant, 2 Buton, 3 Lierne, 4 Liaison, 5 Encastrement, 6
        /// AppuiSurfacique, 7 Dalle. An index of 0 or one past the list size makes the list lookup
        /// throw.
        /// </summary>
        private static Tuple<KReaBusinessLibraryV6.Actions.KReaAction, ResultatsEffortsAncrage> GetResultatAncrageFromok015(int typeAncrage, int iDAncrage, double fAnc, double mAnc, ProjectAnchorData listeAncrages)
        {
            KReaBusinessLibraryV6.Actions.KReaAction anc;
            switch (typeAncrage)
            {
                case 1:
                    anc = listeAncrages.ListeTirant[iDAncrage - 1];
                    break;
                case 2:
                    anc = listeAncrages.ListeButon[iDAncrage - 1];
                    break;
                case 3:
                    anc = listeAncrages.ListeLierne[iDAncrage - 1];
                    break;
                case 4:
                    anc = listeAncrages.ListeLiaison[iDAncrage - 1];
                    break;
                case 5:
                    anc = listeAncrages.ListeEncastrement[iDAncrage - 1];
                    break;
                case 6:
                    anc = listeAncrages.ListeAppuiSurfacique[iDAncrage - 1];
                    break;
                case 7:
                    anc = listeAncrages.ListeDalle[iDAncrage - 1];
                    break;
                // A type code outside 1 to 7 throws here, before any result is built.
                default: throw new ArgumentOutOfRangeException(nameof(typeAncrage), typeAncrage, null);
            }

            // Only Lierne anchors (type 3) get their Data created with isInStage false.
            bool isInStage = typeAncrage != 3;

            // Encastrement anchors (type 5) get no force Data, only the moment. The formatter is
            // chosen from the resolved action's TypeAction.
            ResultatsEffortsAncrage resultat = new ResultatsEffortsAncrage(
                typeAncrage == 5 ? null : new Data("f,k", fAnc, EnumDataType.Effort, isInStage),
                new Data("m,k", mAnc, EnumDataType.Moment, isInStage),
                AnchorFormater.GetFormater(anc.TypeAction));

            return new Tuple<KReaBusinessLibraryV6.Actions.KReaAction, ResultatsEffortsAncrage>(anc, resultat);
        }

        /// <summary>
        /// This is the text counterpart of the 22-byte binary record: column 1 holds the type, 2
        /// the 1-based index, 3 the force and 4 the moment. Column 0 is not used.
        /// </summary>
        internal static Tuple<KReaBusinessLibraryV6.Actions.KReaAction, ResultatsEffortsAncrage> GetResultatAncrageFromok015Line(double[] ligne, ProjectAnchorData listeAncrages)
        {
            // Convert.ToInt32 rounds a double to the nearest integer, with ties going to the even
            // one, so a type value of 2.0 gives 2.
            int typeAncrage = Convert.ToInt32(ligne[1]);
            int iDAncrage = Convert.ToInt32(ligne[2]);
            double fAnc = Convert.ToDouble(ligne[3], new CultureInfo("en-US"));
            double mAnc = Convert.ToDouble(ligne[4], new CultureInfo("en-US"));
            return GetResultatAncrageFromok015(typeAncrage, iDAncrage, fAnc, mAnc, listeAncrages);
        }

        /// <summary>
        /// Builds a MEL line from text columns 4 to 18, with column 21 as the last constructor
        /// argument. Columns 19 and 20 go into the vertical earth pressure properties, which
        /// matches the binary field order.
        /// </summary>
        internal static LigneResultatsELUMEL Getok0782LineToResultat(double[] ligne)
        {
            LigneResultatsELUMEL out0782 = new LigneResultatsELUMEL(
                ligne[4], ligne[5], ligne[6], ligne[7], ligne[8], ligne[9], ligne[10], ligne[11],
                ligne[12], ligne[13], ligne[14], ligne[15], ligne[16], ligne[17], ligne[18], ligne[21])
            {
                PressionVerticaleTerresCotePoussee = { Value = ligne[19] },
                PressionVerticaleTerresCoteButee = { Value = ligne[20] }
            };
            return out0782;
        }

        /// <summary>
        /// Has the same column mapping as Getok0782LineToResultat, but builds the general ELU line
        /// type.
        /// </summary>
        internal static LigneResultatsELU Getok062LineToResultat(double[] ligne)
        {
            LigneResultatsELU out062 = new LigneResultatsELU(ligne[4], ligne[5], ligne[6], ligne[7], ligne[8], ligne[9], ligne[10], ligne[11],
                ligne[12], ligne[13], ligne[14], ligne[15], ligne[16], ligne[17], ligne[18], ligne[21])
            {
                PressionVerticaleTerresCotePoussee = { Value = ligne[19] },
                PressionVerticaleTerresCoteButee = { Value = ligne[20] }
            };
            return out062;
        }

        /// <summary>
        /// Parses the next line into doubles using the en-US decimal point. When the end of the
        /// stream is reached, ReadLine returns null and the Replace call throws.
        /// </summary>
        internal static double[] GetNextArrayFromStreamReader(StreamReader sr)
        {
            char[] separator = { ' ' };
            // Every '*' becomes '0', so a field such as "****" parses as 0. NaN and Infinity
            // become 0, and "-Infinity" becomes -0. Only spaces separate fields, and empty entries
            // are dropped.
            return sr.ReadLine().Replace('*', '0').Replace("NaN", "0").Replace("Infinity", "0")
                .Split(separator, StringSplitOptions.RemoveEmptyEntries)
                .Select(n => Convert.ToDouble(n, new CultureInfo("en-US"))).ToArray();
        }

        /// <summary>
        /// Reads and discards nbLines lines; zero or a negative count reads nothing.
        /// </summary>
        internal static void SkipLineOnStreamReader(StreamReader sr, int nbLines)
        {
            for (int i = 0; i < nbLines; i++)
            {
                sr.ReadLine();
            }
        }

        /// <summary>
        /// ligne1 holds the passive pressure values for both sides (columns 2 and 4 for Gauche, 3 and
        /// 5 for the other side). ligne2 holds the vertical balance.
        /// </summary>
        internal static void Setok061LineToResultat(double[] ligne1, double[] ligne2, ResultatsELUMISS resultats)
        {
            // CoteButee has to be set before this call, because it alone chooses the columns.
            if (resultats.CoteButee == EnumCoteParoi.Gauche)
            {
                resultats.VerifDefButMISS.ValeurCalculResultanteButeeMobilisee.Value = ligne1[2];
                resultats.VerifDefButMISS.ValeurCalculResultanteButeeMobilisable.Value = ligne1[4];
            }
            else
            {
                resultats.VerifDefButMISS.ValeurCalculResultanteButeeMobilisee.Value = ligne1[3];
                resultats.VerifDefButMISS.ValeurCalculResultanteButeeMobilisable.Value = ligne1[5];
            }

            resultats.VerifBilanVertMISS.ResultanteVerticalPressionTerres.Value = ligne2[2];
            resultats.VerifBilanVertMISS.ResultanteVerticalEffortsTirants.Value = ligne2[3];
            resultats.VerifBilanVertMISS.ResultanteVerticalEffortsLineaires.Value = ligne2[4];
            resultats.VerifBilanVertMISS.PoidsEcran.Value = ligne2[5];
            resultats.VerifBilanVertMISS.ResultanteEffortsVerticaux.Value = ligne2[6];
        }

        /// <summary>
        /// This is the text version of the MethodeD check. ligne1 holds the three status columns,
        /// ligne2 the depth and point levels, ligne3 the passive-pressure balance, and ligne4 the
        /// vertical balance. Unlike the binary reader, it assigns every value whatever the success
        /// flag says.
        /// </summary>
        internal static void Setok081LineToResultat(double[] ligne1, double[] ligne2, double[] ligne3,
                                                    double[] ligne4, ResultatsELUMEL resultatsMEL)
        {
            // Success means columns 2, 3 and 4 add up exactly to 0.
            resultatsMEL.VerifDefButMEL.MethodeDReussie = ligne1[2] + ligne1[3] + ligne1[4] == 0d;
            resultatsMEL.VerifDefButMEL.FicheMinimale.Value = ligne2[2];
            resultatsMEL.VerifDefButMEL.FicheDisponible.Value = ligne2[3];
            resultatsMEL.VerifDefButMEL.PointPressionNulle.Value = ligne2[4];
            resultatsMEL.VerifDefButMEL.PointMomentNul.Value = ligne2[5];
            resultatsMEL.VerifDefButMEL.PointTransition.Value = ligne2[6];
            resultatsMEL.VerifDefButMEL.ContreButeeEquilibreEffortsHorizontaux.Value = ligne3[2];
            resultatsMEL.VerifDefButMEL.ContreButeeMobilisableZn.Value = ligne3[3];
            resultatsMEL.VerifDefButMEL.FacteurMobilisation.Value = ligne3[4];
            resultatsMEL.VerifBilanVertMEL.ResultanteVerticalPressionTerres.Value = ligne4[2];
            resultatsMEL.VerifBilanVertMEL.ResultanteVerticalEffortsTirants.Value = ligne4[3];
            resultatsMEL.VerifBilanVertMEL.ResultanteVerticalEffortsLineaires.Value = ligne4[4];
            resultatsMEL.VerifBilanVertMEL.PoidsEcran.Value = ligne4[5];
            resultatsMEL.VerifBilanVertMEL.ResultanteEffortsVerticaux.Value = ligne4[6];
            resultatsMEL.VerifBilanVertMEL.FacteurCorrecteurInclinaison.Value = ligne4[7];
        }

        /// <summary>
        /// Has the same column mapping as Setok081LineToResultat, but with no status line and no
        /// transition point (ligne2 column 6).
        /// </summary>
        internal static void Setok071LineToResultat(double[] ligne2, double[] ligne3, double[] ligne4,
                                                    ResultatsELUMEL resultatsMEL)
        {
            resultatsMEL.VerifDefButMEL.FicheMinimale.Value = ligne2[2];
            resultatsMEL.VerifDefButMEL.FicheDisponible.Value = ligne2[3];
            resultatsMEL.VerifDefButMEL.PointPressionNulle.Value = ligne2[4];
            resultatsMEL.VerifDefButMEL.PointMomentNul.Value = ligne2[5];
            resultatsMEL.VerifDefButMEL.ContreButeeEquilibreEffortsHorizontaux.Value = ligne3[2];
            resultatsMEL.VerifDefButMEL.ContreButeeMobilisableZn.Value = ligne3[3];
            resultatsMEL.VerifDefButMEL.FacteurMobilisation.Value = ligne3[4];
            resultatsMEL.VerifBilanVertMEL.ResultanteVerticalPressionTerres.Value = ligne4[2];
            resultatsMEL.VerifBilanVertMEL.ResultanteVerticalEffortsTirants.Value = ligne4[3];
            resultatsMEL.VerifBilanVertMEL.ResultanteVerticalEffortsLineaires.Value = ligne4[4];
            resultatsMEL.VerifBilanVertMEL.PoidsEcran.Value = ligne4[5];
            resultatsMEL.VerifBilanVertMEL.ResultanteEffortsVerticaux.Value = ligne4[6];
            resultatsMEL.VerifBilanVertMEL.FacteurCorrecteurInclinaison.Value = ligne4[7];
        }

        /// <summary>
        /// Columns 3 to 22 map in order onto the fields of ReadBinaryLineELUKRZ; columns 0 to 2 are
        /// not used.
        /// </summary>
        internal static void ChargeResultatsELUKRZ(LigneVerifBilanKranz ligneKrz, double[] resul)
        {
            // The three counts are cast from double to int, which truncates toward zero, so 2.9
            // becomes 2.
            ligneKrz.Situation = (int)resul[3];
            ligneKrz.NbTirants = (int)resul[4];
            ligneKrz.NbBlocs = (int)resul[5];
            ligneKrz.AngleSpirale.Value = resul[6];
            ligneKrz.NiveauPointEffortTranchantNul.Value = resul[7];
            ligneKrz.DistanceProjectionVerticaleTeteEcran.Value = resul[8];
            ligneKrz.NiveauSol.Value = resul[9];
            ligneKrz.NiveauPointAncrageTirant.Value = resul[10];
            ligneKrz.InclinaisonAncrage.Value = resul[11];
            ligneKrz.PoidsTotalMassif.Value = resul[12];
            ligneKrz.ComposanteHorizontaleReactionEcran.Value = resul[13];
            ligneKrz.ComposanteVerticaleReactionEcran.Value = resul[14];
            ligneKrz.ComposanteHorizontaleEffortPoussee.Value = resul[15];
            ligneKrz.ComposanteVerticaleEffortPoussee.Value = resul[16];
            ligneKrz.ComposanteHorizontaleReactionSol.Value = resul[17];
            ligneKrz.ComposanteVerticaleReactionSol.Value = resul[18];
            ligneKrz.ValeurEffortAncrageDestabilisant.Value = resul[19];
            ligneKrz.ValeurEffortAncrageReference.Value = resul[20];
            ligneKrz.ValeurCalculEffortAncrageDestabilisant.Value = resul[21];
            ligneKrz.ValeurCalculEffortAncrageReference.Value = resul[22];
        }
        #endregion
    }
}
