using System;

namespace Norlebex.General.IoC
{
    /// <summary>
    /// A dependency could not be resolved. The container's callers see only this type; the
    /// underlying container's exception is the inner exception.
    /// </summary>
    public class ResolutionFailedException : Exception
    {
        public ResolutionFailedException(string message)
            : base(message)
        {
        }

        public ResolutionFailedException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
    }
}
