/*
 * An exception carrying a message plus a Stop flag; the one-argument constructor always sets Stop
 * to true.
 */
using System;

namespace InstallationAssistant
{
    public class ApplicationErrorException : Exception
    {
        public bool Stop;

        public ApplicationErrorException(string message) : base(message)
        {
            Stop = true;
        }

        public ApplicationErrorException(string message, bool stop) : base(message)
        {
            Stop = stop;
        }
    }
}
