using System;
using Tools = KReaBusinessLibraryV6.Tools;
using System.Xml.Serialization;
using KReaBusinessLibraryV6;

namespace KReaBusinessLibraryV6.Assistants
{
    /// <summary>
    /// Les couches fichiers sol sont décrite par leurs coefficients de poussée passive et active. Les informations nécessaires à ce calcul sont regroupées dans cette classe.
    /// </summary>
    public class AssistantCoulomb : AssistantCoefficientPousseeButee
    {
        /// <summary>
        /// Coefficient passif ou actif
        /// </summary>
        public enum EnumAssistantCoulombType { Butee, Poussee };
        /// <summary>
        /// Matches the value the constructor assigns to TypePousseeButee, so a new instance starts
        /// as an active (poussée) coefficient.
        /// </summary>
        public const EnumAssistantCoulombType TypePousseeButeeDefaultValue = EnumAssistantCoulombType.Poussee;

        /// <summary>
        /// Angle de frottement solide-sol
        /// </summary>
        public ConvertibleData.Data AngleFrottementSol { get; set; }

        /// <summary>
        /// Inclinaison de la surface libre vis-à-vis de l'horizontal (sens trigo)
        /// </summary>
        public ConvertibleData.Data InclinaisonSurfaceLibreRapportHorizontale { get; set; }

        /// <summary>
        /// Angle d'écran vis-à-vis de la verticale (sens trigo)
        /// </summary>
        public ConvertibleData.Data AngleEcranVerticale { get; set; }

        /// <summary>
        /// Rapport δ/ϕ'
        /// </summary>
        public ConvertibleData.Data RapportObliquiteContraintesSurAngleFrottement { get; set; }

        /// <summary>
        /// Coefficient passif ou actif
        /// </summary>
        public EnumAssistantCoulombType TypePousseeButee { get; set; }

        /// <summary>
        /// Valeur du coefficient de Poussée/Butée solide/sol lorqu'il est incliné (par ex vertical pour un écran de murs de soutènement)
        /// ATTENTION : c'est la valeur dans le sens de la poussée/butée exercée par le sol sur le solide.
        /// </summary>
        [XmlIgnore]
        public ConvertibleData.Data ValeurInclinee
        {
            // Returns a void "kay/kpy" value when any input is missing or flagged in error, or
            // when the formula has no real result. Callers must test for void before reading
            // Value.
            get
            {
                var result = new ConvertibleData.Data("kay/kpy", ConvertibleData.EnumDataType.SansUnite);
                // AngleEcranVerticale is only tested for null or void here. Its HasErrors flag is
                // not part of this condition.
                if (!ConvertibleData.DataHelper.IsNullOrVoid(InclinaisonSurfaceLibreRapportHorizontale)
                    && !ConvertibleData.DataHelper.IsNullOrVoid(AngleEcranVerticale)
                    && !ConvertibleData.DataHelper.IsNullOrVoid(AngleFrottementSol)
                    && !ConvertibleData.DataHelper.IsNullOrVoid(RapportObliquiteContraintesSurAngleFrottement)
                    && !InclinaisonSurfaceLibreRapportHorizontale.HasErrors
                    && !AngleFrottementSol.HasErrors
                    && !RapportObliquiteContraintesSurAngleFrottement.HasErrors
                    )
                {
                    // The inputs are stored in degrees and the trigonometry works in radians, so
                    // every angle is converted first, including φ' and δ through RadPhi and Delta.
                    double beta = Tools.DegreesToRadians(InclinaisonSurfaceLibreRapportHorizontale.Value);
                    double lambda = Tools.DegreesToRadians(AngleEcranVerticale.Value);

                    double resultat = 0;

                    // Passive case. It differs from the active case in the signs inside the
                    // numerator, in deut1, and in (1 - t) instead of (1 + t). Example with φ'=30°,
                    // β=0, λ=0, δ=0: numerator cos²(30°)=0.75, t=√0.25=0.5, term2=(1-0.5)²=0.25,
                    // result 3.
                    if (TypePousseeButee.Equals(EnumAssistantCoulombType.Butee))
                    {
                        double numerateur = Math.Pow(Math.Cos(lambda + this.RadPhi), 2);
                        double deut1 = Math.Sin(this.RadPhi - this.Delta) * Math.Sin(this.RadPhi + beta);
                        double deut2 = Math.Cos(lambda + this.Delta) * Math.Cos(lambda - beta);
                        // When deut2 is zero, resultat stays 0 instead of dividing by zero. That 0
                        // is then stored as the value.
                        if (deut2 != 0)
                        {
                            // A negative ratio makes Math.Sqrt return NaN. The NaN then flows
                            // through to resultat and is filtered out below.
                            double t = Math.Sqrt(deut1 / deut2);
                            double term2 = Math.Pow(Math.Cos(lambda), 2) * Math.Cos(lambda + this.Delta) * Math.Pow(1 - t, 2);
                            // When t is exactly 1, (1 - t)² is zero and the result stays 0.
                            if (term2 != 0) resultat = numerateur / term2;
                        }
                    }
                    else //Poussee
                    {
                        // Active case. Example with φ'=30°, β=0, λ=0, δ=0: numerator
                        // cos²(-30°)=0.75, deut1=0.25, deut2=1, t=0.5, term2=(1.5)²=2.25, result
                        // about 0.333.
                        double numerateur = Math.Pow(Math.Cos(lambda - this.RadPhi), 2);
                        double deut1 = Math.Sin(this.RadPhi + this.Delta) * Math.Sin(this.RadPhi - beta);
                        double deut2 = Math.Cos(lambda + this.Delta) * Math.Cos(lambda - beta);
                        if (deut2 != 0)
                        {
                            double t = Math.Sqrt(deut1 / deut2);
                            double term2 = Math.Pow(Math.Cos(lambda), 2) * Math.Cos(lambda + this.Delta) * Math.Pow(1 + t, 2);
                            if (term2 != 0) resultat = numerateur / term2;
                        }
                    }

                    // A NaN leaves the result void rather than storing a non-number. A 0 from the
                    // guarded divisions is stored as is.
                    if (!double.IsNaN(resultat))
                        result.Value = resultat;
                }
                return result;
            }
        }



        /// <summary>
        /// Valeur du coefficient de Poussée/Butée solide/sol dans l'horizontal (besoin pour l'intégration au niveau supérieur)
        /// </summary>
        [XmlIgnore]
        public ConvertibleData.Data ValeurHorizontale
        {
            get
            {
                // Built fresh on each read. Reading this property recomputes ValeurInclinee.
                var result = new ConvertibleData.Data("kay/kpy", ConvertibleData.EnumDataType.SansUnite);

                // ValeurInclinee already carries all of its own input checks. φ' and δ/φ' are
                // tested again because Delta reads them directly.
                if (!ConvertibleData.DataHelper.IsNullOrVoid(ValeurInclinee)
                    && !ConvertibleData.DataHelper.IsNullOrVoid(AngleFrottementSol)
                    && !ConvertibleData.DataHelper.IsNullOrVoid(RapportObliquiteContraintesSurAngleFrottement))
                {
                    // Projects the inclined coefficient onto the horizontal through δ. Example:
                    // 0.333 with φ'=30° and δ/φ'=2/3 (δ=20°) gives 0.333 × cos 20° ≈ 0.313.
                    result.Value = ValeurInclinee.Value * Math.Cos(Delta);
                }

                return result;
            }
        }

        /// <summary>
        /// Angle de frottement solide/sol en radians
        /// </summary>
        private double RadPhi
        {
            // Throws if AngleFrottementSol is null. Callers reach it only after their null/void
            // checks.
            get { return Tools.DegreesToRadians(AngleFrottementSol.Value); }
        }

        /// <summary>
        /// Angle δ en radians (rapport δ/φ' multiplié par φ').
        /// </summary>
        private double Delta
        {
            // The result is in radians because RadPhi is. Example: δ/φ'=0.5 with φ'=30° gives 15°
            // expressed in radians.
            get { return RapportObliquiteContraintesSurAngleFrottement.Value * this.RadPhi; }
        }

        /// <summary>
        /// Constructeur de la classe.
        /// Nommage des différentes dimensions.
        /// </summary>
        public AssistantCoulomb()
        {
            // The labels given here are the symbols shown for each value.
            this.AngleFrottementSol = new ConvertibleData.Data("φ'", ConvertibleData.EnumDataType.Angle);
            this.InclinaisonSurfaceLibreRapportHorizontale = new ConvertibleData.Data("β", ConvertibleData.EnumDataType.Angle);
            this.AngleEcranVerticale = new ConvertibleData.Data("λ", ConvertibleData.EnumDataType.Angle);
            this.RapportObliquiteContraintesSurAngleFrottement = new ConvertibleData.Data("δ/φ'", ConvertibleData.EnumDataType.SansUnite);
            this.TypePousseeButee = EnumAssistantCoulombType.Poussee;
        }

        /// <summary>
        /// Copie des propriétés de l'objet passé en paramètre à l'objet courant
        /// </summary>
        public void CopyFrom(AssistantCoulomb source)
        {
            // Copies into the existing Data instances, so references held elsewhere to these
            // properties see the new values.
            this.AngleEcranVerticale.CopyFrom(source.AngleEcranVerticale);
            this.AngleFrottementSol.CopyFrom(source.AngleFrottementSol);
            this.InclinaisonSurfaceLibreRapportHorizontale.CopyFrom(source.InclinaisonSurfaceLibreRapportHorizontale);
            this.RapportObliquiteContraintesSurAngleFrottement.CopyFrom(source.RapportObliquiteContraintesSurAngleFrottement);
            this.TypePousseeButee = source.TypePousseeButee;

            this.ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// Vérifie la validité et la cohérence des données de l'objet.
        /// </summary>
        /// <returns>Vrai si ok, Faux sinon</returns>
        public override bool CheckIntegrity()
        {
            // Cleared first so that repeated checks do not accumulate messages.
            this.ErrorMessages.Clear();

            // Each CheckDataFormat call appends its own format errors to ErrorMessages. Only a
            // non-void result is written back below.
            ConvertibleData.Data angleEcran = ConvertibleData.DataHelper.CheckDataFormat(this.AngleEcranVerticale, this.ErrorMessages);
            ConvertibleData.Data angleFrotSol = ConvertibleData.DataHelper.CheckDataFormat(this.AngleFrottementSol, this.ErrorMessages);
            ConvertibleData.Data inclinaisonSurf = ConvertibleData.DataHelper.CheckDataFormat(this.InclinaisonSurfaceLibreRapportHorizontale, this.ErrorMessages);
            ConvertibleData.Data deltaPhi = ConvertibleData.DataHelper.CheckDataFormat(this.RapportObliquiteContraintesSurAngleFrottement, this.ErrorMessages);

            if (!ConvertibleData.DataHelper.IsNullOrVoid(angleEcran)) this.AngleEcranVerticale.CopyFrom(angleEcran);
            if (!ConvertibleData.DataHelper.IsNullOrVoid(angleFrotSol)) this.AngleFrottementSol.CopyFrom(angleFrotSol);
            if (!ConvertibleData.DataHelper.IsNullOrVoid(inclinaisonSurf))
            {
                this.InclinaisonSurfaceLibreRapportHorizontale.CopyFrom(inclinaisonSurf);
                if (!ConvertibleData.DataHelper.IsNullOrVoid(angleFrotSol))
                {
                    // β must lie within [-φ', φ']. This bound is checked only when φ' itself is
                    // valid. Example: φ'=30° rejects β=35° and β=-31°.
                    if ((inclinaisonSurf.Value > angleFrotSol.Value) || (inclinaisonSurf.Value < -1.0 * angleFrotSol.Value))
                        this.AddError(this.InclinaisonSurfaceLibreRapportHorizontale, "CoulombForm.BetaHorsLimite");
                }
            }
            if (!ConvertibleData.DataHelper.IsNullOrVoid(deltaPhi))
            {
                this.RapportObliquiteContraintesSurAngleFrottement.CopyFrom(deltaPhi);
                // δ/φ' must lie within [-1, 1], which keeps |δ| ≤ φ'.
                if ((deltaPhi.Value < -1) || (deltaPhi.Value > 1))
                    this.AddError(this.RapportObliquiteContraintesSurAngleFrottement, "CoulombForm.DeltaPhiHorsLimite");
            }

            return !this.HasError;
        }

        /// <summary>
        /// Assistant de coefficient de poussée (Ka) et de butée (Kp) utilisant la méthode de Coulomb
        /// </summary>
        public Printing.LineToPrintWizards.LineToPrintWizardCoulomb GetLineToPrintWizard()
        {
            // Each value is copied with the Data copy constructor, so the printed line does not
            // follow later edits to this assistant.
            return new Printing.LineToPrintWizards.LineToPrintWizardCoulomb
            {
                Phi = new ConvertibleData.Data(AngleFrottementSol),
                Beta = new ConvertibleData.Data(InclinaisonSurfaceLibreRapportHorizontale),
                Lambda = new ConvertibleData.Data(AngleEcranVerticale),
                DeltaSurPhi = new ConvertibleData.Data(RapportObliquiteContraintesSurAngleFrottement)
            };
        }
    }
}
