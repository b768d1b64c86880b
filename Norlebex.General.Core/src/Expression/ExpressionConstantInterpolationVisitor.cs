namespace Norlebex.General.Core.Expression
{
    using System.Linq.Expressions;

    /// <summary>
    /// Replaces reads of captured variables by their values, so that an expression's text shows them.
    /// </summary>
    public class ExpressionConstantInterpolationVisitor : ExpressionVisitor
    {
        protected override Expression VisitMember(MemberExpression node)
        {
            var visited = base.VisitMember(node);
            if (visited is MemberExpression member && (member.Expression == null || member.Expression is ConstantExpression))
            {
                return Expression.Constant(Expression.Lambda(member).Compile().DynamicInvoke(), member.Type);
            }
            return visited;
        }
    }
}
