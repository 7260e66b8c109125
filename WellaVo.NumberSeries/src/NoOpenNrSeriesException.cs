/*
 * Defines an exception type that carries only a caller-supplied message.
 */
namespace WellaVo.NumberSeries
{
    using System;

    public class NoOpenNrSeriesException : Exception
    {
        public NoOpenNrSeriesException(string message) : base(message)
        {
        }
    }
}
