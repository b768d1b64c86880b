namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    using System;

    public class ExpressionParser
    {
        /*
         * Here is the grammar for the expressions
         * expression:
         *              simple_expression
         *
         * simple_expression:
         *              term
         *              '+' term
         *              '-' term
         *              simple_expression addop term
         *
         * addop:
         *              '+'
         *              '-'
         *
         * term:
         *              factor
         *              term mulop factor
         *
         * mulop:
         *              '*'
         *              '/'
         *
         * factor:
         *              double_literal
         *              '(' expression ')'
         *
         * Operator Precedence
         *              1       '*' '/'
         *              2       '+' '-'
         */

        #region Public Methods

        /// <summary>
        /// This is the entry of the recursive descendent parsing
        ///
        /// Current token cannot be null, so initially the current token needs to
        /// set to the first token in the tokens list.
        ///
        /// For all the Parse method, need to move to the next token before return.
        /// </summary>
        /// <param name="scanner">
        /// The scanner.
        /// </param>
        /// <returns>
        /// The root expression.
        /// </returns>
        public Expression ParseExpression(ExpressionScanner scanner)
        {
            // Loads the first token so Current is set before any parse method reads it.
            scanner.NextToken();

            var expression = this.ParseSimpleExpression(scanner);

            // Tokens left after a complete expression, such as "[0][1]" or a stray ')', are
            // rejected rather than ignored.
            if (!scanner.IsAtEnd)
            {
                throw new ArgumentException();
            }

            return expression;
        }

        #endregion

        #region Methods

        public Expression ParseSimpleExpression(ExpressionScanner scanner)
        {
            // Holds an optional leading '-' or '!' that is applied to the first term only; a
            // leading '+' is consumed and dropped.
            UnaryOperandExpression uOperand = null;

            if (scanner.Current.Type == TokenType.AddSub)
            {
                if (((OperandToken)scanner.Current).OperandType == OperandType.Sub)
                {
                    uOperand = new UnaryOperandExpression(scanner.Current as OperandToken);
                }

                scanner.NextToken();
            }
            else if (scanner.Current.Type == TokenType.LogicalNot)
            {
                uOperand = new UnaryOperandExpression(scanner.Current as OperandToken);
                scanner.NextToken();
            }

            OperandExpression operandExpression = null;
            Expression left = null;

            do
            {
                // Each later pass starts at an additive or 'or' operator; the tree built so far
                // becomes its left side, giving left associativity: 1-2-3 is (1-2)-3.
                if (scanner.Current.Type == TokenType.AddSub || scanner.Current.Type == TokenType.LogicalOr)
                {
                    operandExpression = new OperandExpression(scanner.Current as OperandToken);
                    operandExpression.LeftExpression = left;
                    scanner.NextToken();
                }

                // A term must start with a placeholder, literal or '('; anything else, such as two
                // operators in a row, throws.
                if (scanner.Current.Type == TokenType.Placeholder || scanner.Current.Type == TokenType.IntLiteral
                    || scanner.Current.Type == TokenType.DoubleLiteral || scanner.Current.Type == TokenType.OpenParenthesis)
                {
                    left = this.ParseTerm(scanner, uOperand);
                    uOperand = null;

                    if (operandExpression != null)
                    {
                        operandExpression.RightExpression = left;
                        left = operandExpression;
                    }
                }
                else
                {
                    throw new ArgumentException();
                }
            }
            while (scanner.Current.Type == TokenType.AddSub || scanner.Current.Type == TokenType.LogicalOr);

            return left;
        }

        /// <summary>
        /// Builds a left-associative chain of '*', '/' and '^' over factors, which therefore bind
        /// tighter than '+', '-' and 'v'.
        /// </summary>
        private Expression ParseTerm(ExpressionScanner scanner, UnaryOperandExpression uOperand)
        {
            OperandExpression operandExpression = null;
            Expression left = null;

            do
            {
                // Handle the operator first if there is one
                if (scanner.Current.Type == TokenType.MulDiv || scanner.Current.Type == TokenType.LogicalAnd)
                {
                    operandExpression = new OperandExpression(scanner.Current as OperandToken);
                    operandExpression.LeftExpression = left;
                    scanner.NextToken();
                }

                // Then the 'factor'
                left = this.ParseFactor(scanner);

                // The unary operator binds to the first factor only, so ![0]^[1] is parsed as
                // (![0])^[1], and -2*3 as (-2)*3.
                if (uOperand != null)
                {
                    uOperand.Expression = left;
                    left = uOperand;
                    uOperand = null;
                }

                // Assemble the expressions if there is an operator
                if (operandExpression != null)
                {
                    operandExpression.RightExpression = left;
                    left = operandExpression;
                }
            }
            while (scanner.Current.Type == TokenType.MulDiv || scanner.Current.Type == TokenType.LogicalAnd);

            return left;
        }

        /// <summary>
        /// Every branch advances past what it consumed, so the caller always sees the next unread
        /// token.
        /// </summary>
        private Expression ParseFactor(ExpressionScanner scanner)
        {
            // First, if it is a '(', it has to be a 'sub-expression'
            if (scanner.Current.Type == TokenType.OpenParenthesis)
            {
                scanner.NextToken();
                var result = this.ParseSimpleExpression(scanner);

                // A missing ')' throws; at the end of input Current still holds the previous
                // token, which may be an inner ')', so the end is checked first.
                if (scanner.IsAtEnd || scanner.Current.Type != TokenType.CloseParenthesis)
                {
                    throw new ArgumentException();
                }

                scanner.NextToken();

                return result;
            }

            if (scanner.Current.Type == TokenType.Placeholder)
            {
                var result = new Placeholder(((PlaceholderToken)scanner.Current).Index);
                scanner.NextToken();

                return result;
            }

            if (scanner.Current.Type == TokenType.IntLiteral)
            {
                var result = new IntLiteral(((IntLiteralToken)scanner.Current).Value);
                scanner.NextToken();

                return result;
            }

            if (scanner.Current.Type == TokenType.DoubleLiteral)
            {
                var result = new DoubleLiteral(((DoubleLiteralToken)scanner.Current).Value);
                scanner.NextToken();

                return result;
            }

            throw new ArgumentException();
        }

        #endregion
    }
}
