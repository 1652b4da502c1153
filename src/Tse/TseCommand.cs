/*
 * Holds the types shared by the hardware wrapper and its callers: the two result enums, the
 * response pairing them, the base classes for commands and exports, and a status snapshot built
 * from a TseState.
 */
using System;
using System.IO;
using Swissbit;

namespace RetailForce.Fiscalisation.Implementation.Germany.Tse
{
    /// <summary>
    /// Failed is 0, so an unset ResultCode reads as Failed.
    /// </summary>
    public enum TseCommandResult
    {
        Failed,
        Success
    }

    /// <summary>
    /// The TSE's answer to a command. NoAnswer stands where the command did not reach the TSE.
    /// </summary>
    public enum TseCommandStatusResponse
    {
        /// <summary>
        /// NoAnswer is 0, so a response whose CommandResponse was never set reports it.
        /// </summary>
        NoAnswer,
        /// <summary>
        /// Names must match TseAnswer members, since SwissbitHardware.Command converts answers by
        /// name.
        /// </summary>
        Success,
        WrongAdminPuk,
        WrongAdminPin,
        WrongPUK,
        WrongPIN,
        WrongTimeAdminPIN,
        PukBlocked,
        AdminPinBlocked,
        TimeAdminPinBlocked,
        UserAlreadyActive,
        NotAuthenticated,
        UnknownClient
    }

    public class TseCommandResponse
    {
        public TseCommandResult ResultCode { get; set; }

        public TseCommandStatusResponse CommandResponse { get; set; }
    }

    /// <summary>
    /// Execute is internal abstract, so subclasses can only be written in this assembly.
    /// </summary>
    public abstract class TseCmdBase
    {
        /// <summary>
        /// Hands the command with its parameters to the TSE and returns the TSE's answer.
        /// </summary>
        internal abstract TseAnswer Execute(SwissbitTse tse);
    }

    public abstract class TseBase
    {
        public abstract Guid ExportFullTar(Stream stream, string adminPin);

        public abstract void CommitTarExport(Guid exportId, bool deleteData);
    }

    /// <summary>
    /// The TSE's state when the interface was created.
    /// </summary>
    public class TseStatusInformation
    {
        /// <summary>
        /// Changed follows the Secrets order: 0 PUK, 1 admin pin, 2 time admin pin.
        /// RegisteredClients keeps only the count at that moment.
        /// </summary>
        internal TseStatusInformation(TseState state)
        {
            InitialPukChanged = state.Changed[0];
            InitialAdminPinChanged = state.Changed[1];
            InitialTimeAdminPinChanged = state.Changed[2];
            TseSecurityCtssInterfaceActive = state.CtssInterfaceActive;
            TseSecuritySelfTestPassed = state.SelfTestPassed;
            RegisteredClients = state.Clients.Count;
            FirmwareVersion = state.FirmwareVersion;
            Initialized = state.Initialized;
            TimeSet = state.TimeSet;
        }

        public bool InitialPukChanged { get; }

        public bool InitialAdminPinChanged { get; }

        public bool InitialTimeAdminPinChanged { get; }

        public bool TseSecurityCtssInterfaceActive { get; }

        public bool TseSecuritySelfTestPassed { get; }

        public int RegisteredClients { get; }

        public string FirmwareVersion { get; }

        public bool Initialized { get; }

        public DateTime? TimeSet { get; }
    }
}
