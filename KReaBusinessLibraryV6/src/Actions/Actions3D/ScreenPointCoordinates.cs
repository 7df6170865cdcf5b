/*
 * Holds one point of the 3D model in two forms: as local coordinates on a wall screen (screen
 * number and abscissa) and as global X/Y, plus a level z, and keeps the two forms in step. A point
 * that has only local coordinates gets global ones once, through EnsureGlobalCoordinates. After
 * that, global X/Y drive the data: UpdateLocalWallFromGlobalProperties works out the nearest wall
 * and the abscissa from them. Both conversions need the active project's Structure3D and do
 * nothing without it. CheckIntegrity migrates the point, validates it and derives the wall again,
 * and the class also raises update and save events for subscribers.
 */
using System;
using System.Xml.Serialization;
using KReaBusinessLibraryV6.Actions.Enums;
using KReaBusinessLibraryV6.ConvertibleData;
using KReaBusinessLibraryV6.DonneesInitiales;
using KReaBusinessLibraryV6.Helpers;

namespace KReaBusinessLibraryV6.Actions.Actions3D
{
    public class ScreenPointCoordinates : IEventSource<ScreenPointCoordinates>
    {
        public EnumCoupleEcran CoupleEcran { get; set; }
        public int NumeroEcran { get; set; }
        public Data AbscissePoint { get; set; }
        public Data LevelPoint { get; set; }
        public Data GlobalX { get; set; }
        public Data GlobalY { get; set; }
        public bool ShouldBeOnScreen { get; set; }
        /// <summary>
        /// Not serialized, so it is false after loading, and the first EnsureGlobalCoordinates call
        /// decides the migration again.
        /// </summary>
        [XmlIgnore]
        public bool IsLocalCoordinatesMigrated { get; private set; }

        #region IEventSource implementation

        public event Action<ScreenPointCoordinates> Updated;
        public event Action<ScreenPointCoordinates> SaveTo;
        public event Action<ScreenPointCoordinates> ShallUnsubscribe;

        /// <summary>
        /// A null type, or this exact runtime type, clears the update and save handlers, notifies
        /// the ShallUnsubscribe listeners once, then clears them too; any other type leaves every
        /// handler in place.
        /// </summary>
        public void OnDies(IEventSinkBase i_myObject, Type mySourceType)
        {
            if (mySourceType == null || mySourceType == GetType())
            {
                Updated = null;
                SaveTo = null;
                if (ShallUnsubscribe != null)
                {
                    ShallUnsubscribe(this);
                }
                ShallUnsubscribe = null;
            }
        }

        public void OnNeedSaveTo(IEventSinkBase i_mySinkObject)
        {
            // Save handlers run before update handlers.
            SaveTo(this);
            if (Updated != null)
            {
                Updated(this);
            }
        }
        #endregion

        /// <summary>
        /// A new point starts on screen 1 with the Ecran1Ecran3 pair, must lie on a screen, and
        /// gets symbols and a distance type for its four values.
        /// </summary>
        public ScreenPointCoordinates()
        {
            AbscissePoint = DataHelper.GetInitializedData(AbscissePoint, "ξ", EnumDataType.DistanceCote, false);
            LevelPoint = DataHelper.GetInitializedData(LevelPoint, "z", EnumDataType.DistanceCote, false);
            GlobalX = DataHelper.GetInitializedData(GlobalX, "X", EnumDataType.DistanceCote, false);
            GlobalY = DataHelper.GetInitializedData(GlobalY, "Y", EnumDataType.DistanceCote, false);
            NumeroEcran = 1;
            CoupleEcran = EnumCoupleEcran.Ecran1Ecran3;
            ShouldBeOnScreen = true;
        }

        public void CopyFrom(ScreenPointCoordinates source)
        {
            if (source == null)
            {
                return;
            }
            AbscissePoint.CopyFrom(source.AbscissePoint);
            NumeroEcran = source.NumeroEcran;
            // Makes the source fill in its global X/Y first if needed, so the copy takes current
            // global values; this can change the source.
            source.EnsureGlobalCoordinates();
            GlobalX.CopyFrom(source.GlobalX);
            GlobalY.CopyFrom(source.GlobalY);
            LevelPoint.CopyFrom(source.LevelPoint);
            CoupleEcran = source.CoupleEcran;
            // Global X/Y take priority: the screen number and abscissa just copied are recomputed
            // from them when a structure is available.
            UpdateLocalWallFromGlobalProperties();
        }

        public void EnsureGlobalCoordinates()
        {
            // Either an earlier migration or two global values already present marks the point
            // migrated without converting anything.
            if (IsLocalCoordinatesMigrated ||
                (!DataHelper.IsNullOrVoid(GlobalX) && !DataHelper.IsNullOrVoid(GlobalY)))
            {
                IsLocalCoordinatesMigrated = true;
                return;
            }

            // With no global values and no abscissa the flag stays false, so a later call tries
            // again.
            if (!DataHelper.IsNullOrVoid(AbscissePoint))
            {
                ConvertLocalToGlobalCoordinates();
                // The flag is set even when the conversion returned early for lack of a structure,
                // so a later call will not retry.
                IsLocalCoordinatesMigrated = true;
            }
        }

        private void ConvertLocalToGlobalCoordinates()
        {
            // The structure is only checked for presence; the helper receives just the screen
            // number and the abscissa.
            Structure3D structure3D = Project.ActiveProject?.Structure3D;

            if (structure3D == null)
            {
                return;
            }

            (var newGlobalX, var newGlobalY) = Structure3DHelper.ConvertLocalToGlobalCoordinates(NumeroEcran, AbscissePoint);
            // Replaces the Data objects themselves instead of copying values into the existing
            // ones.
            GlobalX = newGlobalX;
            GlobalY = newGlobalY;
        }

        private void UpdateLocalWallFromGlobalProperties()
        {
            // Both global values are needed; otherwise the wall and the abscissa stay as they are.
            if (DataHelper.IsNullOrVoid(GlobalX) || DataHelper.IsNullOrVoid(GlobalY))
            {
                return;
            }
            Structure3D structure3D = Project.ActiveProject?.Structure3D;
            if (structure3D == null)
            {
                return;
            }
            // The wall nearest to the global point becomes NumeroEcran, and the position along
            // that wall becomes the abscissa value.
            Data newAbscissePoint = AbscissePoint;
            (var newNumeroEcran, var newAbscisse) = Structure3DHelper.FindNearestWallAndAbscisse(structure3D, GlobalX.Value, GlobalY.Value);
            NumeroEcran = newNumeroEcran;
            newAbscissePoint.Value = newAbscisse;
        }

        internal void CheckIntegrity(ErrorMessages errorMessages, Phase parentPhase, string customErrorMessage = "")
        {
            // Migrating first means GlobalX and GlobalY hold values when they are checked below.
            if (!IsLocalCoordinatesMigrated)
            {
                EnsureGlobalCoordinates();
            }
            // The checked level replaces the stored one only when it is neither null nor void.
            Data zChecked = DataHelper.CheckDataFormat(LevelPoint, errorMessages, "");
            if (!DataHelper.IsNullOrVoid(zChecked))
            {
                LevelPoint.CopyFrom(zChecked);
                // The level must fall on a screen of the phase. A non-empty customErrorMessage
                // replaces the default text, and the message goes both to the shared list and to
                // LevelPoint, so the field shows it too.
                if (!ProjectHelper.IsCoteOnEcran(zChecked, parentPhase, true, true))
                {
                    string errorMessage = string.IsNullOrEmpty(customErrorMessage)
                                ? Project.Localizer["CommonErrors.ZHorsEcran", Localization.LocalizedGroup.Erreurs]
                                : customErrorMessage;
                    errorMessages.Add(errorMessage);
                    LevelPoint.ErrorMessages.Add(errorMessage);
                }
            }

            Data xChecked = DataHelper.CheckDataFormat(GlobalX, errorMessages, "");
            if (!DataHelper.IsNullOrVoid(xChecked))
            {
                GlobalX.CopyFrom(xChecked);
            }

            Data yChecked = DataHelper.CheckDataFormat(GlobalY, errorMessages, "");
            if (!DataHelper.IsNullOrVoid(yChecked))
            {
                GlobalY.CopyFrom(yChecked);
            }

            // Once the global values are validated, the wall and the abscissa are derived from
            // them again.
            UpdateLocalWallFromGlobalProperties();

            // A NumeroEcran of -1 is taken here as no wall found, and the error is attached to
            // both global fields and to the shared list.
            if (ShouldBeOnScreen && NumeroEcran == -1)
            {
                var message = Project.Localizer["CommonErrors.ShouldBeOnScreen", Localization.LocalizedGroup.Erreurs];
                GlobalX.ErrorMessages.Add(message);
                GlobalY.ErrorMessages.Add(message);
                errorMessages.Add(message);
            }
        }

        internal bool AreSameCoordinates(ScreenPointCoordinates anotherPoint)
        {
            // The tolerance is the project's geometric precision, so an active project is
            // required.
            double tolerance = Project.ActiveProject.ProjectOptions.PrecisionGeometrie.Value;
            // X, Y and the level must all lie within tolerance. For example, with 0.01, X values
            // 2.000 and 2.008 match, while 2.000 and 2.02 do not.
            return TooNear(anotherPoint.GlobalX.Value, GlobalX.Value, tolerance) &&
                   TooNear(anotherPoint.GlobalY.Value, GlobalY.Value, tolerance) &&
                   TooNear(anotherPoint.LevelPoint.Value, LevelPoint.Value, tolerance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private bool TooNear(double v1, double v2, double tolerance)
        {
            // The bound is inclusive: a difference equal to the tolerance still counts as near.
            return Math.Abs(v1 - v2) <= tolerance;
        }

        /// <summary>
        /// Compares only X and Y with a structure node; the level is ignored.
        /// </summary>
        internal bool AreSameCoordinates2D(NodeStructure nodeStructure)
        {
            double tolerance = Project.ActiveProject.ProjectOptions.PrecisionGeometrie.Value;
            return TooNear(nodeStructure.X.Value, GlobalX.Value, tolerance) &&
                   TooNear(nodeStructure.Y.Value, GlobalY.Value, tolerance);
        }
    }
}
