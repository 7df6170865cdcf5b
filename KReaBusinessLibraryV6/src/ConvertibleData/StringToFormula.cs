/*
 * Turns a formula typed in a field into a double with a small recursive-descent parser.
 * EvalWithException builds a Parser over the text, reads one expression, then accepts only
 * trailing whitespace. The Parser keeps a single cursor, Position, which every reading method
 * advances. Each token test first skips spaces, so blanks may appear between any tokens.
 */
using System;
using System.Globalization;

namespace KReaBusinessLibraryV6.ConvertibleData
{
    /// <summary>
    /// Evaluates an arithmetic formula typed in a field, such as "2*(3+4.5)/2^2".
    /// </summary>
    public static class StringToFormula
    {
        /// <summary>
        /// Value of the formula: numbers (with '.' or the current culture's decimal separator, and
        /// an optional exponent), + - * / ^, parentheses and signs. Throws
        /// <see cref="FormatException"/> when the formula cannot be read.
        /// </summary>
        public static double EvalWithException(string formula)
        {
            // Null gives the same FormatException as unreadable text.
            if (formula == null) throw new FormatException();
            var parser = new Parser(formula);
            var value = parser.ParseExpression();
            parser.SkipSpaces();
            // Parsing stops at the first character no rule can use; "2 3" reads 2, leaves Position
            // at 2 and throws here.
            if (!parser.AtEnd) throw new FormatException($"Caractère inattendu en position {parser.Position} : '{formula}'");
            return value;
        }

        /// <summary>
        /// Recursive descent: expression = term {(+|-) term}; term = factor {(*|/) factor};
        /// factor = (+|-) factor | primary [^ factor]; primary = number | ( expression ).
        /// </summary>
        private sealed class Parser
        {
            private readonly string _text;
            private readonly char _cultureSeparator;

            public Parser(string text)
            {
                _text = text;
                var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                // Only the first character of the culture's separator is kept, and '.' stays
                // accepted too; with ',' both "1,5" and "1.5" read as 1.5.
                _cultureSeparator = string.IsNullOrEmpty(separator) ? '.' : separator[0];
            }

            public int Position { get; private set; }

            public bool AtEnd => Position >= _text.Length;

            public void SkipSpaces()
            {
                while (!AtEnd && char.IsWhiteSpace(_text[Position])) Position++;
            }

            /// <summary>
            /// Consumes c only when it matches; otherwise Position is left just after the skipped
            /// spaces.
            /// </summary>
            private bool Accept(char c)
            {
                SkipSpaces();
                if (AtEnd || _text[Position] != c) return false;
                Position++;
                return true;
            }

            public double ParseExpression()
            {
                var value = ParseTerm();
                while (true)
                {
                    // The loop keeps + and - left-associative: 8-3-2 gives (8-3)-2 = 3.
                    if (Accept('+')) value += ParseTerm();
                    else if (Accept('-')) value -= ParseTerm();
                    else return value;
                }
            }

            private double ParseTerm()
            {
                var value = ParseFactor();
                while (true)
                {
                    // Left-associative as well: 8/4/2 gives 1. A zero divisor yields infinity or
                    // NaN by double arithmetic, with no exception.
                    if (Accept('*')) value *= ParseFactor();
                    else if (Accept('/')) value /= ParseFactor();
                    else return value;
                }
            }

            private double ParseFactor()
            {
                // A sign applies to the whole power, so -2^2 = -4.
                if (Accept('-')) return -ParseFactor();
                // A leading + is dropped and signs may repeat: --2 gives 2.
                if (Accept('+')) return ParseFactor();
                var value = ParsePrimary();
                // The power is right-associative: 2^3^2 = 2^9.
                return Accept('^') ? Math.Pow(value, ParseFactor()) : value;
            }

            private double ParsePrimary()
            {
                if (Accept('('))
                {
                    var value = ParseExpression();
                    // A missing ')' throws here, with Position at the end of the inner expression.
                    if (!Accept(')')) throw new FormatException($"Parenthèse fermante attendue en position {Position} : '{_text}'");
                    return value;
                }
                return ParseNumber();
            }

            private double ParseNumber()
            {
                SkipSpaces();
                var start = Position;
                while (!AtEnd && (char.IsDigit(_text[Position]) || _text[Position] == '.' || _text[Position] == _cultureSeparator)) Position++;
                // No digit or separator at the cursor, as in an empty formula or "*2", throws
                // here.
                if (Position == start) throw new FormatException($"Nombre attendu en position {Position} : '{_text}'");
                // Optional exponent, e.g. 1.5e-3.
                if (!AtEnd && (_text[Position] == 'e' || _text[Position] == 'E'))
                {
                    var mark = Position++;
                    if (!AtEnd && (_text[Position] == '+' || _text[Position] == '-')) Position++;
                    var digits = Position;
                    while (!AtEnd && char.IsDigit(_text[Position])) Position++;
                    // An 'e' with no digits after it is given back: in "2e" the number is 2, and
                    // the 'e' is left for EvalWithException to reject at position 1.
                    if (Position == digits) Position = mark;
                }
                // The culture separator becomes '.' so the invariant parse below reads it; a token
                // with two points, such as "1.2.3", fails that parse.
                var number = _text.Substring(start, Position - start).Replace(_cultureSeparator, '.');
                // No leading sign is allowed here because ParseFactor has already consumed it;
                // AllowExponent admits the exponent's own sign.
                if (!double.TryParse(number, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out var value))
                    throw new FormatException($"Nombre illisible '{number}' : '{_text}'");
                return value;
            }
        }
    }
}
