using System;
using System.Linq.Dynamic.Core;

namespace OpenExpressApp.Expression
{
    /// <summary>
    /// Compiles an expression over the owner's properties and evaluates it for an owner of that
    /// type.
    /// </summary>
    public class ObjectExprParser
    {
        private readonly Type _ownerType;
        private Delegate _compiled;

        public ObjectExprParser(object owner)
        {
            _ownerType = owner.GetType();
        }

        public void Compile(string expression)
        {
            _compiled = DynamicExpressionParser.ParseLambda(_ownerType, null, expression).Compile();
        }

        public object Evaluate(object owner)
        {
            return _compiled.DynamicInvoke(owner);
        }
    }
}
