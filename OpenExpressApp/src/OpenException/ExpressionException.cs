/*
 * An exception that carries only a message, passed to Exception.
 */
using System;

namespace OpenExpressApp.OpenException
{
    public class ExpressionException : Exception
    {
        public ExpressionException(string message)
            : base(message)
        {
        }
    }
}
