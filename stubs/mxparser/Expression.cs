// Stand-in for the mXparser library (org.mariuszgromada.math.mxparser), whose package is not
// served here. It holds only what the program calls: new Expression(text) and calculate(), for
// numbers (decimal point, optional exponent), + - * /, unary minus and parentheses. Text it cannot
// parse gives NaN, as the library does.
using System;
using System.Globalization;

namespace org.mariuszgromada.math.mxparser
{
    public class Expression
    {
        private readonly string text;
        private int pos;

        public Expression(string expressionString)
        {
            text = expressionString ?? "";
        }

        /// <summary>
        /// Only numbers, + - * /, signs and parentheses are read here, so "2^3" or "sin(1)" gives
        /// NaN in this stub, while mXparser also reads the power operator, functions and constants
        /// such as pi.
        /// </summary>
        public double calculate()
        {
            pos = 0;
            try
            {
                double value = ParseSum();
                SkipSpaces();
                return pos == text.Length ? value : double.NaN;
            }
            catch (FormatException)
            {
                return double.NaN;
            }
        }

        // sum := product (('+' | '-') product)*
        private double ParseSum()
        {
            double value = ParseProduct();
            while (true)
            {
                if (Take('+')) value += ParseProduct();
                else if (Take('-')) value -= ParseProduct();
                else return value;
            }
        }

        // product := unary (('*' | '/') unary)*
        private double ParseProduct()
        {
            double value = ParseUnary();
            while (true)
            {
                if (Take('*')) value *= ParseUnary();
                else if (Take('/')) value /= ParseUnary();
                else return value;
            }
        }

        // unary := ('-' | '+') unary | '(' sum ')' | number
        private double ParseUnary()
        {
            if (Take('-')) return -ParseUnary();
            if (Take('+')) return ParseUnary();
            if (Take('('))
            {
                double value = ParseSum();
                if (!Take(')')) throw new FormatException("')' expected");
                return value;
            }
            return ParseNumber();
        }

        private double ParseNumber()
        {
            SkipSpaces();
            int start = pos;
            while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
            if (pos == start) throw new FormatException("number expected");
            if (pos < text.Length && (text[pos] == 'E' || text[pos] == 'e'))
            {
                int mark = pos++;
                if (pos < text.Length && (text[pos] == '+' || text[pos] == '-')) pos++;
                int digits = pos;
                while (pos < text.Length && char.IsDigit(text[pos])) pos++;
                if (pos == digits) pos = mark;
            }
            double value;
            if (!double.TryParse(text.Substring(start, pos - start), NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value))
                throw new FormatException("bad number");
            return value;
        }

        private bool Take(char c)
        {
            SkipSpaces();
            if (pos < text.Length && text[pos] == c)
            {
                pos++;
                return true;
            }
            return false;
        }

        private void SkipSpaces()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
        }
    }
}
