/*
 * Holds one row of ultimate-limit-state results at a level, adding design moment, shear and
 * differential pressure, vault and normal effort, vertical pressures and forces, and MISS values
 * to the service-state row it extends. Both constructors create each added value as a labelled,
 * typed Data object, so later reads and writes can act on those objects in place. Column-based
 * access sends the added columns to these fields and every other column to the base class, so a
 * new field needs a case in GetDataColonne, SetDataColonne and CopyFrom alike. ELSToELU builds
 * such a row from a service-state row by reflection, and InterpolateField fills a field from two
 * neighbouring rows by linear interpolation on their levels.
 */
using KReaBusinessLibraryV6.ConvertibleData;
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Reflection;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Lets XmlSerializer recognise LigneResultatsELUMEL instances wherever this type is the
    /// declared type, for example as the element type of a list of rows.
    /// </summary>
    [XmlInclude(typeof(LigneResultatsELUMEL))]
    public class LigneResultatsELU : LigneResultatsELS
    {
        #region ELU

        /// <summary>
        /// Design bending moment, labelled "M,d", reached through the ValeurCalculMomentFlechissant
        /// column.
        /// </summary>
        public Data ValeurCalculMomentFlechissant { get; set; }

        public Data ValeurCalculEffortTranchant { get; set; }

        public Data ValeurCalculPressionDifferentielle { get; set; }

        /// <summary> Pression verticale due aux terres du côté de la poussée après épanouissement</summary>
        public Data PressionVerticaleTerresCotePoussee { get; set; }

        /// <summary> Pression verticale due aux terres du côté de la butée après épanouissement</summary>
        public Data PressionVerticaleTerresCoteButee { get; set; }

        /// <summary> Effort vertical apporté par les tirants</summary>
        public Data EffortVerticalTirants { get; set; }

        /// <summary> Effort vertical apporté par les efforts linéiques</summary>
        public Data EffortVerticalForcesLineaires { get; set; }

        /// <summary>
        /// Neither constructor assigns this property, and the column methods and CopyFrom here
        /// never touch it, so it stays null unless set directly or by deserialization.
        /// </summary>
        [Obsolete]
        public Data ValeurCalculPressionVoute { get; set; }
        /// <summary>
        /// Unlike the other design values it is created with PoidsSurfacique as its data type and
        /// false as the last initializer argument, the same settings the second constructor gives
        /// ValeurCaracteristiqueEffortDeVoute.
        /// </summary>
        public Data ValeurCalculEffortDeVoute { get; set; }

        public Data ValeurCalculEffortNormal { get; set; }

        /// <summary>
        /// The three MISS values are read and written through the MMissMEL, NMissMEL and VMissMEL
        /// columns.
        /// </summary>
        public Data N_Miss { get; set; }

        public Data V_Miss { get; set; }

        public Data MMiss { get; set; }

        #endregion ELU

        /// <summary>
        /// Uses the overload without a value argument for each added field; base-class fields are
        /// left to the base constructor. ELSToELU relies on this constructor, so fields absent from
        /// the service-state type keep the objects created here.
        /// </summary>
        public LigneResultatsELU()
        {
            ValeurCalculMomentFlechissant = DataHelper.GetInitializedData(ValeurCalculMomentFlechissant, "M,d", EnumDataType.Moment, true);
            ValeurCalculEffortTranchant = DataHelper.GetInitializedData(ValeurCalculEffortTranchant, "V,d", EnumDataType.Effort, true);
            ValeurCalculPressionDifferentielle = DataHelper.GetInitializedData(ValeurCalculPressionDifferentielle, "P,d", EnumDataType.Pression, true);
            ValeurCalculEffortDeVoute = DataHelper.GetInitializedData(ValeurCalculEffortDeVoute, "fv,d", EnumDataType.PoidsSurfacique, false);
            ValeurCalculEffortNormal = DataHelper.GetInitializedData(ValeurCalculEffortNormal, "fN,d", EnumDataType.Effort, true);
            PressionVerticaleTerresCotePoussee = DataHelper.GetInitializedData(PressionVerticaleTerresCotePoussee, "pv1", EnumDataType.Pression, true);
            PressionVerticaleTerresCoteButee = DataHelper.GetInitializedData(PressionVerticaleTerresCoteButee, "pv2", EnumDataType.Pression, true);
            EffortVerticalTirants = DataHelper.GetInitializedData(EffortVerticalTirants, "Tv", EnumDataType.Effort, true);
            EffortVerticalForcesLineaires = DataHelper.GetInitializedData(EffortVerticalForcesLineaires, "Fv", EnumDataType.Effort, true);
            MMiss = DataHelper.GetInitializedData(MMiss, "M,MISS", EnumDataType.Moment, true);
            V_Miss = DataHelper.GetInitializedData(V_Miss, "V,MISS", EnumDataType.Effort, true);
            N_Miss = DataHelper.GetInitializedData(N_Miss, "N,MISS", EnumDataType.Effort, true);
        }

        /// <summary>
        /// Maps z to Niveau, md and vd to the design moment and shear, pd_eff to the design
        /// differential pressure, pvte to ValeurCalculEffortDeVoute, n to ValeurCalculEffortNormal,
        /// and each G/D pair to the matching Gauche/Droite characteristic field (ph,k, u,k, pa,k,
        /// pb,k, σv’,k). Every other field, base-class ones included, gets the overload without a
        /// value, and both soil states start as NotSet.
        /// </summary>
        public LigneResultatsELU(double z, double md, double vd, double phkG, double phkD, double ukG, double ukD, double pakG, double pakD, double pbkG, double pbkD, double pd_eff, double sigvG, double sigvD, double pvte, double n)
        {
            Niveau = DataHelper.GetInitializedData(Niveau, "z", z, EnumDataType.DistanceCote, false);

            ValeurCalculMomentFlechissant = DataHelper.GetInitializedData(ValeurCalculMomentFlechissant, "M,d", md, EnumDataType.Moment, true);
            ValeurCalculEffortTranchant = DataHelper.GetInitializedData(ValeurCalculEffortTranchant, "V,d", vd, EnumDataType.Effort, true);
            ValeurCalculPressionDifferentielle = DataHelper.GetInitializedData(ValeurCalculPressionDifferentielle, "P,d", pd_eff, EnumDataType.Pression, true);
            ValeurCaracteristiquePressionHorizontaleGauche = DataHelper.GetInitializedData(ValeurCaracteristiquePressionHorizontaleGauche, "ph,k", phkG, EnumDataType.Pression, true);
            ValeurCaracteristiquePressionHorizontaleDroite = DataHelper.GetInitializedData(ValeurCaracteristiquePressionHorizontaleDroite, "ph,k", phkD, EnumDataType.Pression, true);
            ValeurCaracteristiquePressionEauGauche = DataHelper.GetInitializedData(ValeurCaracteristiquePressionEauGauche, "u,k", ukG, EnumDataType.Pression, true);
            ValeurCaracteristiquePressionEauDroite = DataHelper.GetInitializedData(ValeurCaracteristiquePressionEauDroite, "u,k", ukD, EnumDataType.Pression, true);
            ValeurCaracteristiquePousseeMobilisableGauche = DataHelper.GetInitializedData(ValeurCaracteristiquePousseeMobilisableGauche, "pa,k", pakG, EnumDataType.Pression, true);
            ValeurCaracteristiquePousseeMobilisableDroite = DataHelper.GetInitializedData(ValeurCaracteristiquePousseeMobilisableDroite, "pa,k", pakD, EnumDataType.Pression, true);
            ValeurCaracteristiqueButeeMobilisableGauche = DataHelper.GetInitializedData(ValeurCaracteristiqueButeeMobilisableGauche, "pb,k", pbkG, EnumDataType.Pression, true);
            ValeurCaracteristiqueButeeMobilisableDroite = DataHelper.GetInitializedData(ValeurCaracteristiqueButeeMobilisableDroite, "pb,k", pbkD, EnumDataType.Pression, true);
            ValeurCaracteristiquePressionVerticaleGauche = DataHelper.GetInitializedData(ValeurCaracteristiquePressionVerticaleGauche, "σv’,k", sigvG, EnumDataType.Pression, true);
            ValeurCaracteristiquePressionVerticaleDroite = DataHelper.GetInitializedData(ValeurCaracteristiquePressionVerticaleDroite, "σv’,k", sigvD, EnumDataType.Pression, true);
            ValeurCalculEffortDeVoute = DataHelper.GetInitializedData(ValeurCalculEffortDeVoute, "fv,d", pvte, EnumDataType.PoidsSurfacique, false);
            ValeurCalculEffortNormal = DataHelper.GetInitializedData(ValeurCalculEffortNormal, "fn,d", n, EnumDataType.Effort, true);
            PressionVerticaleTerresCotePoussee = DataHelper.GetInitializedData(PressionVerticaleTerresCotePoussee, "pv1", EnumDataType.Pression, true);
            PressionVerticaleTerresCoteButee = DataHelper.GetInitializedData(PressionVerticaleTerresCoteButee, "pv2", EnumDataType.Pression, true);
            EffortVerticalTirants = DataHelper.GetInitializedData(EffortVerticalTirants, "Tv", EnumDataType.Effort, true);
            EffortVerticalForcesLineaires = DataHelper.GetInitializedData(EffortVerticalForcesLineaires, "Fv", EnumDataType.Effort, true);
            Rotation = DataHelper.GetInitializedData(Rotation, "r", EnumDataType.Rotation, false);
            Deplacement = DataHelper.GetInitializedData(Deplacement, "d", EnumDataType.PetiteDistance, false);
            ValeurCaracteristiqueMomentFlechissant = DataHelper.GetInitializedData(ValeurCaracteristiqueMomentFlechissant, "M,k", EnumDataType.Moment, true);
            ValeurCaracteristiqueEffortTranchant = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortTranchant, "V,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueEffortNormal = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortNormal, "Vn,k", EnumDataType.Effort, true);
            ValeurCaracteristiqueEffortDeVoute = DataHelper.GetInitializedData(ValeurCaracteristiqueEffortDeVoute, "Vf,k", EnumDataType.PoidsSurfacique, false);
            EtatSolGauche = EnumEtatSol.NotSet;
            EtatSolDroite = EnumEtatSol.NotSet;
            PressionInitialeTerresGauche = DataHelper.GetInitializedData(PressionInitialeTerresGauche, "p0", EnumDataType.Pression, true);
            PressionInitialeTerresDroite = DataHelper.GetInitializedData(PressionInitialeTerresDroite, "p0", EnumDataType.Pression, true);
            ValeurCaracteristiquePressionDifferentielle = DataHelper.GetInitializedData(ValeurCaracteristiquePressionDifferentielle, "Pd,k", EnumDataType.Pression, true);
            MMiss = DataHelper.GetInitializedData(MMiss, "M,MISS", EnumDataType.Moment, true);
            V_Miss = DataHelper.GetInitializedData(V_Miss, "V,MISS", EnumDataType.Effort, true);
            N_Miss = DataHelper.GetInitializedData(N_Miss, "N,MISS", EnumDataType.Effort, true);
        }

        /// <summary>
        /// Columns not listed here, including all service-state columns, fall through to
        /// base.GetDataColonne, whose result is wrapped the same way.
        /// </summary>
        public override Data GetDataColonne(EnumColonnesResultats colonne)
        {
            Data value;
            switch (colonne)
            {
                case EnumColonnesResultats.ValeurCalculMomentFlechissant:
                    value = ValeurCalculMomentFlechissant;
                    break;
                case EnumColonnesResultats.ValeurCalculEffortTranchant:
                    value = ValeurCalculEffortTranchant;
                    break;
                case EnumColonnesResultats.ValeurCalculPressionDifferentielle:
                    value = ValeurCalculPressionDifferentielle;
                    break;
                case EnumColonnesResultats.PressionVerticaleTerresCotePoussee:
                    value = PressionVerticaleTerresCotePoussee;
                    break;
                case EnumColonnesResultats.PressionVerticaleTerresCoteButee:
                    value = PressionVerticaleTerresCoteButee;
                    break;
                case EnumColonnesResultats.EffortVerticalTirants:
                    value = EffortVerticalTirants;
                    break;
                case EnumColonnesResultats.EffortVerticalForcesLineaires:
                    value = EffortVerticalForcesLineaires;
                    break;
                case EnumColonnesResultats.ValeurCalculEffortDeVoute:
                    value = ValeurCalculEffortDeVoute;
                    break;
                case EnumColonnesResultats.ValeurCalculEffortNormal:
                    value = ValeurCalculEffortNormal;
                    break;
                case EnumColonnesResultats.MMissMEL:
                    value = MMiss;
                    break;
                case EnumColonnesResultats.NMissMEL:
                    value = N_Miss;
                    break;
                case EnumColonnesResultats.VMissMEL:
                    value = V_Miss;
                    break;
                default:
                    value = base.GetDataColonne(colonne);
                    break;
            }

            // A new Data is built from the selected field and returned, so the caller never holds
            // the row's own field object.
            return new Data(value);
        }

        /// <summary>
        /// Only Value is transferred: the field keeps its own label, data type and other settings.
        /// The target field must already exist, which both constructors arrange for every column
        /// handled here; a null valeur throws NullReferenceException on the Value read.
        /// </summary>
        public override void SetDataColonne(EnumColonnesResultats colonne, Data valeur)
        {
            switch (colonne)
            {
                case EnumColonnesResultats.ValeurCalculMomentFlechissant:
                    ValeurCalculMomentFlechissant.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.ValeurCalculEffortTranchant:
                    ValeurCalculEffortTranchant.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.ValeurCalculPressionDifferentielle:
                    ValeurCalculPressionDifferentielle.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.PressionVerticaleTerresCotePoussee:
                    PressionVerticaleTerresCotePoussee.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.PressionVerticaleTerresCoteButee:
                    PressionVerticaleTerresCoteButee.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.EffortVerticalTirants:
                    EffortVerticalTirants.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.EffortVerticalForcesLineaires:
                    EffortVerticalForcesLineaires.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.ValeurCalculEffortDeVoute:
                    ValeurCalculEffortDeVoute.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.ValeurCalculEffortNormal:
                    ValeurCalculEffortNormal.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.MMissMEL:
                    MMiss.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.NMissMEL:
                    N_Miss.Value = valeur.Value;
                    break;
                case EnumColonnesResultats.VMissMEL:
                    V_Miss.Value = valeur.Value;
                    break;
                default:
                    base.SetDataColonne(colonne, valeur);
                    break;
            }
        }

        /// <summary>
        /// Each copy goes into the existing Data object through Data.CopyFrom rather than replacing
        /// the reference, so this row's fields must be non-null, as the constructors ensure.
        /// </summary>
        public override void CopyFrom(LigneResultatsELS source)
        {
            // Base state is copied first for any service-state source.
            base.CopyFrom(source);
            // The added fields are copied only when the source is itself an ELU row; copying from
            // a plain service-state row leaves them unchanged.
            if (source is LigneResultatsELU)
            {
                ValeurCalculMomentFlechissant.CopyFrom(((LigneResultatsELU)source).ValeurCalculMomentFlechissant);
                ValeurCalculEffortTranchant.CopyFrom(((LigneResultatsELU)source).ValeurCalculEffortTranchant);
                ValeurCalculPressionDifferentielle.CopyFrom(((LigneResultatsELU)source).ValeurCalculPressionDifferentielle);
                ValeurCalculEffortDeVoute.CopyFrom(((LigneResultatsELU)source).ValeurCalculEffortDeVoute);
                PressionVerticaleTerresCotePoussee.CopyFrom(((LigneResultatsELU)source).PressionVerticaleTerresCotePoussee);
                PressionVerticaleTerresCoteButee.CopyFrom(((LigneResultatsELU)source).PressionVerticaleTerresCoteButee);
                EffortVerticalTirants.CopyFrom(((LigneResultatsELU)source).EffortVerticalTirants);
                EffortVerticalForcesLineaires.CopyFrom(((LigneResultatsELU)source).EffortVerticalForcesLineaires);
                ValeurCalculEffortNormal.CopyFrom(((LigneResultatsELU)source).ValeurCalculEffortNormal);
                MMiss.CopyFrom(((LigneResultatsELU)source).MMiss);
                N_Miss.CopyFrom(((LigneResultatsELU)source).N_Miss);
                V_Miss.CopyFrom(((LigneResultatsELU)source).V_Miss);
            }
        }

        /// <summary>
        /// Starts from the parameterless constructor so fields that exist only on this type keep
        /// their initialized Data, then copies each public property that also exists by name on
        /// LigneResultatsELS and has a setter here. A null els makes the reflective GetValue throw
        /// a TargetException. If els is already an ELU row, only the properties shared with
        /// LigneResultatsELS are carried over, so its design values are not.
        /// </summary>
        public static LigneResultatsELU ELSToELU(LigneResultatsELS els)
        {
            LigneResultatsELU res = new LigneResultatsELU();
            PropertyInfo[] resProperties = typeof(LigneResultatsELU).GetProperties();
            PropertyInfo[] elsProperties = typeof(LigneResultatsELS).GetProperties();
            MemberInfo[] resMembers = typeof(LigneResultatsELU).GetMembers();
            MemberInfo[] elsMembers = typeof(LigneResultatsELS).GetMembers();
            foreach (PropertyInfo prop in resProperties)
            {
                // The name match is against the public properties of LigneResultatsELS, so a
                // property declared only here, such as ValeurCalculMomentFlechissant, is skipped
                // even though it is writable.
                if (Array.Exists(elsProperties, p => p.Name == prop.Name) && typeof(LigneResultatsELU).GetProperty(prop.Name).CanWrite)
                {
                    // The property is read from the service-state instance. A Data value is
                    // assigned as a new Data built from it, so the resulting row does not share
                    // Data objects with the source row.
                    object valeur = typeof(LigneResultatsELU).GetProperty(prop.Name).GetValue(els, null);
                    // Values that aren't Data, such as enums or numbers, are assigned exactly as
                    // read.
                    typeof(LigneResultatsELU).GetProperty(prop.Name).SetValue(res, valeur is Data ? new Data((Data)valeur) : valeur, null);
                }
            }
            foreach (MemberInfo me in resMembers)
            {
                if (Array.Exists(elsMembers, p => p.Name == me.Name) && !typeof(LigneResultatsELU).GetMember(me.Name).IsReadOnly)
                {
                    typeof(LigneResultatsELU).GetMember(me.Name).SetValue(typeof(LigneResultatsELU).GetMember(me.Name).GetValue(0), 0);
                }
            }

            return res;
        }

        /// <summary>
        /// fieldAccessor must return the Data object held by the row it receives, not a copy,
        /// because the result is written through fieldAccessor(this); an accessor built on
        /// GetDataColonne would write into a throwaway object. target is the level to interpolate
        /// at, and the two neighbours' Niveau values give the range.
        /// </summary>
        public void InterpolateField(Func<LigneResultatsELU, Data> fieldAccessor, double target, LigneResultatsELU previousLine, LigneResultatsELU nextLine)
        {
            // When either neighbour's value is void there is nothing to interpolate from, so this
            // row's field is marked void instead of computed.
            if (fieldAccessor(previousLine).IsVoid || fieldAccessor(nextLine).IsVoid)
            {
                fieldAccessor(this).IsVoid = true;
            }
            else
            {
                // Levels come from the neighbours' Niveau, while target is passed separately, so
                // this row's own Niveau is not read here.
                fieldAccessor(this).Value = InterpolateValue(previousLine.Niveau.Value, nextLine.Niveau.Value, target, fieldAccessor(previousLine).Value, fieldAccessor(nextLine).Value);
            }
        }

        private double InterpolateValue(double previousZ, double nextZ, double targetZ, double previousValue, double nextValue)
        {
            // When both levels coincide there is no slope to follow and no division to make: the
            // previous row's value is kept, which is the shared value when both rows agree.
            if (nextZ - previousZ == 0)
            {
                return previousValue;
            }
            // Linear interpolation with no clamping: with previous z=2 value 10 and next z=4 value
            // 20, target 3 gives 10 + (10·1)/2 = 15, and target 5, outside the range, extrapolates
            // to 10 + (10·3)/2 = 25.
            return previousValue + ((nextValue - previousValue) * (targetZ - previousZ)) / (nextZ - previousZ);
        }
    }
}
