/*
 * Holds sampled points with their values and splits the span from the lowest to the highest value
 * into colored bands. CreateFromList maps any list into points through selector delegates, takes
 * the minimum and maximum, and then builds the bands. GetLevelForValue later finds the band a
 * value falls in; IsoValuesLevelsCalculator relies on it and on IsoLevels being in ascending
 * order. Range and the bands are produced only by the private step that CreateFromList calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace KReaBusinessLibraryV6.Resultats.IsoValues
{
    public class IsoValuesData
    {
        public List<IsoPoint> Points { get; set; } = new List<IsoPoint>();
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public List<IsoLevel> IsoLevels { get; set; } = new List<IsoLevel>();
        public string Title { get; set; } = "Iso-valeurs";
        public double Range { get; private set; }
        public bool IsTriangle { get; set; }

        /// <summary>
        /// Ordered stops from 0.0 to 1.0 on a normalized scale. GetColorForValue picks the color of
        /// the lower stop of the interval that contains the value, with no blending. There are 23
        /// stops, which gives levelCount 21 below.
        /// </summary>
        private readonly List<Tuple<double, Color>> _colorPalette = new List<Tuple<double, Color>>
        {
            Tuple.Create(0.0, Color.FromArgb(0x53, 0x53, 0xff)),
            Tuple.Create(0.05, Color.FromArgb(0x53, 0x75, 0xff)),
            Tuple.Create(0.09, Color.FromArgb(0x53, 0x98, 0xfe)),
            Tuple.Create(0.14, Color.FromArgb(0x52, 0xba, 0xfe)),
            Tuple.Create(0.18, Color.FromArgb(0x53, 0xdd, 0xff)),
            Tuple.Create(0.23, Color.FromArgb(0x53, 0xff, 0xff)),
            Tuple.Create(0.27, Color.FromArgb(0x53, 0xff, 0xdd)),
            Tuple.Create(0.32, Color.FromArgb(0x53, 0xff, 0x98)),
            Tuple.Create(0.36, Color.FromArgb(0x52, 0xff, 0x53)),
            Tuple.Create(0.41, Color.FromArgb(0x97, 0xff, 0x52)),
            Tuple.Create(0.45, Color.FromArgb(0xb9, 0xff, 0x52)),
            Tuple.Create(0.50, Color.FromArgb(0xdc, 0xff, 0x53)),
            Tuple.Create(0.55, Color.FromArgb(0xfe, 0xff, 0x53)),
            Tuple.Create(0.59, Color.FromArgb(0xff, 0xe9, 0x53)),
            Tuple.Create(0.64, Color.FromArgb(0xff, 0xda, 0x53)),
            Tuple.Create(0.68, Color.FromArgb(0xff, 0xb8, 0x53)),
            Tuple.Create(0.73, Color.FromArgb(0xff, 0x97, 0x53)),
            Tuple.Create(0.77, Color.FromArgb(0xff, 0x74, 0x53)),
            Tuple.Create(0.82, Color.FromArgb(0xff, 0x53, 0x53)),
            Tuple.Create(0.86, Color.FromArgb(0xe9, 0x53, 0x53)),
            Tuple.Create(0.91, Color.FromArgb(0xd4, 0x53, 0x53)),
            Tuple.Create(0.95, Color.FromArgb(0xbd, 0x53, 0x53)),
            Tuple.Create(1.0, Color.FromArgb(0xa9, 0x53, 0x53))
        };

        public static IsoValuesData CreateFromList<T>(List<T> dataList, Func<T, int> indexSelector, Func<T, double> xSelector, 
            Func<T, double> ySelector, Func<T, double> valueSelector)
        {
            var result = new IsoValuesData();
            result.Points = dataList.Select(d => new IsoPoint(indexSelector(d))
            {
                X = xSelector(d),
                Y = ySelector(d),
                Value = valueSelector(d)
            }).ToList();
            // With no points, MinValue, MaxValue and Range stay 0 and IsoLevels stays empty, so a
            // later GetLevelForValue throws from First().
            if (!result.Points.Any())
                return result;

            result.MinValue = result.Points.Min(p => p.Value);
            result.MaxValue = result.Points.Max(p => p.Value);
            result.CreateIsoLevels();
            return result;
        }

        private void CreateIsoLevels()
        {
            // 23 palette stops minus 2 gives 21 equal divisions.
            int levelCount = _colorPalette.Count - 2;
            Range = MaxValue - MinValue;

            // A NaN in any point value makes Min and Max NaN, so any band built from them would be
            // meaningless. The method stops here and reports all three values in the exception
            // message.
            if (double.IsNaN(MinValue) || double.IsNaN(MaxValue) || double.IsNaN(Range))
            {
                throw new InvalidOperationException(
                    $"Des valeurs NaN ont été détectées : MinValue={MinValue}, MaxValue={MaxValue}, Range={Range}");
            }
            
            // When all values are equal, one band is built from MinValue to MinValue and colored
            // with the first stop, because the normalized value is 0.
            if (Range == 0)
            {
                var color = GetColorForValue(MinValue);
                IsoLevels.Add(new IsoLevel
                {
                    Min = MinValue,
                    Max = MinValue,
                    Color = color
                });
                return;
            }
            
            // Each band's Min is the previous band's Max, so the bands touch without gaps. Example
            // with Min 0 and Max 21: band 0 is 0..1, band 1 is 1..2 and band 20 is 20..21. The
            // loop then runs once more (i = 21) and adds a band from 21 to 21, because its Max is
            // pinned to MaxValue.
            for (int i = 0; i <= levelCount; i++)
            {
                double levelMin = i == 0 ? MinValue : IsoLevels[i - 1].Max;
                double levelMax = i == levelCount ? MaxValue : MinValue + Range * (i + 1) / levelCount;
                // The color comes from the band's lower bound. In the example above, band 2 starts
                // at 2/21 ≈ 0.095, which lies inside the 0.09–0.14 stop interval, so it gets the
                // third palette color.
                var color = GetColorForValue(levelMin);
                IsoLevels.Add(new IsoLevel
                {
                    Min = levelMin,
                    Max = levelMax,
                    Color = color
                });
            }
        }

        private Color GetColorForValue(double value)
        {
            // Maps the value to 0..1 across MinValue..MaxValue, or to 0 when the two are equal so
            // as not to divide by zero.
            double normalizedValue = (MaxValue != MinValue) ? (value - MinValue) / (MaxValue - MinValue) : 0;
            for (int i = 0; i < _colorPalette.Count - 1; i++)
            {
                if (normalizedValue >= _colorPalette[i].Item1 && normalizedValue <= _colorPalette[i + 1].Item1)
                {
                    return _colorPalette[i].Item2;
                }
            }
            // Reached only when the normalized value lies outside every stop interval, for example
            // a value below MinValue or above MaxValue.
            return Color.FromArgb(0,255,0);
        }
        
        public IsoLevel GetLevelForValue(double value)
        {
            // Bands are scanned in ascending order, so where two bands could both contain a
            // boundary value, the lower one is returned.
            var found = this.IsoLevels.FirstOrDefault(level => level.Contains(value));
            if (found == null)
            {
                // Fallback for a value outside every band: picks the band with the nearest bound.
                // On a tie, OrderBy keeps list order, so the lower band wins.
                found = IsoLevels.OrderBy(level => Math.Min(Math.Abs(value - level.Min), Math.Abs(value - level.Max))).First();
            }
            
            return found;
        }
    }
}
