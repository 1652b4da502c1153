/*
 * Holds one found TSE, names it for lists from its folder name, e.g. "Swissbit TSE tse1", and
 * opens a SwissbitHardware on it with a given logger.
 */
using Microsoft.Extensions.Logging;
using RetailForce.Fiscalisation.Implementation.Germany.Tse;

namespace Swissbit
{
    /// <summary>
    /// One TSE found on this machine.
    /// </summary>
    public class SwissbitHardwareDevice
    {
        private readonly SwissbitTse _tse;

        public SwissbitHardwareDevice(SwissbitTse tse)
        {
            _tse = tse;
        }

        public SwissbitHardware CreateInterface(ILogger logger)
        {
            return new SwissbitHardware(_tse, logger);
        }

        public override string ToString()
        {
            return "Swissbit TSE " + _tse.Name;
        }
    }
}
