/*
 * Splits an expression string into tokens one at a time for the recursive-descent parser, which
 * pulls them with NextToken and inspects Current and IsAtEnd. It recognizes parentheses, the four
 * arithmetic operators, '!', '^' and 'v' as logical not, and and or, bracketed placeholder indices
 * such as [0], and integer or decimal literals. Any other character, whitespace included, throws
 * ArgumentException. _index always sits on the last character consumed, so each call begins by
 * advancing it one step.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    using System;
    using System.Globalization;

    public class ExpressionScanner
    {
        private readonly string _expression;
        private Token _currentToken;
        /// <summary>
        /// Starts before the first character so that the first NextToken lands on index 0.
        /// </summary>
        private int _index = -1;

        public ExpressionScanner(string expression)
        {
            _expression = expression;
        }

        #region Public Methods

        /// <summary>
        /// Advances to the next token and returns it. Most tokens are single characters;
        /// placeholders and numbers consume several and leave _index on their last character.
        /// </summary>
        public Token NextToken()
        {
            if (++this._index >= this._expression.Length)
            {
                return null;
            }

            if (this.CurrentChar == '(')
            {
                this._currentToken = new ParenthesisToken(ParenthesisType.Open);
            }
            else if (this.CurrentChar == ')')
            {
                this._currentToken = new ParenthesisToken(ParenthesisType.Close);
            }
            else if (this.CurrentChar == '+')
            {
                this._currentToken = new OperandToken(OperandType.Add);
            }
            else if (this.CurrentChar == '-')
            {
                this._currentToken = new OperandToken(OperandType.Sub);
            }
            else if (this.CurrentChar == '*')
            {
                this._currentToken = new OperandToken(OperandType.Mul);
            }
            else if (this.CurrentChar == '/')
            {
                this._currentToken = new OperandToken(OperandType.Div);
            }
            else if (this.CurrentChar == '[')
            {
                // For a placeholder, start is the first character after '['. The loop advances
                // before it tests for ']', so for '[12]' it stops with _index on ']' and the text
                // in between is '12'.
                var start = ++this._index;

                // We want to skip all chars until ']'
                do
                {
                    // An unclosed bracket runs out of input and is rejected; an empty one skips
                    // its ']' and is rejected here or by the parse below.
                    this._index++;
                    if (this.IsAtEnd)
                    {
                        throw new ArgumentException();
                    }
                }
                while (this.CurrentChar != ']');

                // The bracket text must parse as an unsigned 16-bit value; non-numeric text or a
                // number above 65535 makes ushort.Parse throw.
                var strValue = this._expression.Substring(start, this._index - start);
                var index = ushort.Parse(strValue, CultureInfo.InvariantCulture);

                this._currentToken = new PlaceholderToken(index);
            }
            else if (char.IsDigit(this.CurrentChar))
            {
                // Digits are read with at most one '.'. For '1.5' the loop passes '1', skips '.',
                // reads '5' and stops past the end with _index at 3.
                var start = this._index;

                var hasDot = false;
                do
                {
                    this._index++;

                    // Only the first dot joins the literal. In '1.2.3' the literal is '1.2', and
                    // the next call starts at the second dot, which throws.
                    if (!hasDot && this.CurrentChar == '.')
                    {
                        hasDot = true;
                        this._index++;
                    }
                } while (char.IsDigit(this.CurrentChar));

                // Any dot in the literal makes it a DoubleLiteralToken, so '2.0' and '2' produce
                // different token and node types.
                if (hasDot)
                {
                    var doubleValue = double.Parse(this._expression.Substring(start, this._index - start), CultureInfo.InvariantCulture);
                    this._currentToken = new DoubleLiteralToken(doubleValue);
                }
                else
                {
                    // Integer text outside the int range makes int.Parse throw OverflowException.
                    var intValue = int.Parse(this._expression.Substring(start, this._index - start), CultureInfo.InvariantCulture);
                    this._currentToken = new IntLiteralToken(intValue);
                }

                // Steps back onto the literal's last character, because the loop stopped one past
                // it and the next call advances first.
                this._index--;
            }
            else if (this.CurrentChar == '!')
            {
                this._currentToken = new OperandToken(OperandType.LogicalNot);
            }
            else if (this.CurrentChar == '^')
            {
                this._currentToken = new OperandToken(OperandType.LogicalAnd);
            }
            else if (this.CurrentChar == 'v')
            {
                this._currentToken = new OperandToken(OperandType.LogicalOr);
            }
            else
            {
                // Any character not matched above, spaces included, rejects the whole expression.
                throw new ArgumentException();
            }

            return this.Current;
        }

        private char CurrentChar
        {
            // Past the end this yields '\0', which is neither a digit, a dot nor ']', so the
            // number loop stops there; the bracket loop checks IsAtEnd before it reads.
            get { return this._expression.Length <= this._index ? '\0' : this._expression[this._index]; }
        }

        /// <summary>
        /// Last token produced; null before the first NextToken.
        /// </summary>
        public Token Current
        {
            get { return this._currentToken; }
        }

        /// <summary>
        /// True once NextToken has run past the last token, while Current still holds that token.
        /// </summary>
        public bool IsAtEnd
        {
            get { return this._index >= this._expression.Length; }
        }

        #endregion
    }
}
