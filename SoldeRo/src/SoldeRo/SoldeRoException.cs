using System;

namespace SoldeRo
{
    /// <summary>
    /// The base of the library's exceptions.
    /// </summary>
    [Serializable]
    public class SoldeRoException : Exception
    {
        public SoldeRoException(string message) : base(message)
        {
        }

        public SoldeRoException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
