using KReaBusinessLibraryV6.ConvertibleData;

namespace KReaBusinessLibraryV6.Resultats
{
    /// <summary>
    /// Efforts repris par un ancrage à une phase : effort (absent pour un encastrement) et moment,
    /// avec la mise en forme qui convient au type d'ancrage.
    /// </summary>
    public class ResultatsEffortsAncrage
    {
        /// <summary>Effort dans l'ancrage ; null quand l'ancrage n'en reprend pas.</summary>
        public Data Effort { get; set; }

        /// <summary>Moment repris par l'ancrage ; peut être null.</summary>
        public Data Moment { get; set; }

        /// <summary>Mise en forme des efforts ; peut être null.</summary>
        public IAnchorResultFormater Formater { get; set; }

        public ResultatsEffortsAncrage(Data effort, Data moment, IAnchorResultFormater formater)
        {
            Effort = effort;
            Moment = moment;
            Formater = formater;
        }

        /// <summary>
        /// Résultat de même forme que le modèle (mêmes symboles, unités et mise en forme, effort
        /// ou moment absents de la même façon) mais sans valeur.
        /// </summary>
        public static ResultatsEffortsAncrage GetEmpty(ResultatsEffortsAncrage modele)
        {
            return new ResultatsEffortsAncrage(GetVide(modele.Effort), GetVide(modele.Moment), modele.Formater);
        }

        /// <summary>
        /// Résultat portant, pour l'effort et pour le moment, la valeur de plus grande valeur absolue
        /// entre celui-ci et other. Une valeur vide ou absente perd ; other null renvoie celui-ci.
        /// </summary>
        public ResultatsEffortsAncrage GetMax(ResultatsEffortsAncrage other)
        {
            if (other == null)
                return this;

            return new ResultatsEffortsAncrage(DataHelper.GetMinOrMaxData(Effort, other.Effort, true),
                                               DataHelper.GetMinOrMaxData(Moment, other.Moment, true),
                                               Formater ?? other.Formater);
        }

        private static Data GetVide(Data modele)
        {
            return modele == null ? null : new Data(modele.Name, modele.DataTypeName, modele.IsPerLinearUnitData);
        }
    }
}
