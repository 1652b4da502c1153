/*
 * Wraps one SwissbitTse: the constructor snapshots its state into TseStatus, and Command runs a
 * TseCmdBase and turns the TseAnswer into a TseCommandResponse. Admin work goes through AsAdmin,
 * which logs user 1 in through Command, runs the work and logs out. Direct device calls pass their
 * answer to Ensure, which throws on anything but Success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using RetailForce.Fiscalisation.Implementation.Germany.Tse.Swissbit.Commands;
using Swissbit;

namespace RetailForce.Fiscalisation.Implementation.Germany.Tse
{
    /// <summary>
    /// The interface to one Swissbit TSE. Its status is read when it is created; everything else,
    /// logins included, lives in the TSE.
    /// </summary>
    public class SwissbitHardware : TseBase
    {
        private readonly SwissbitTse _tse;
        private readonly ILogger _logger;

        public SwissbitHardware(SwissbitTse tse, ILogger logger)
        {
            _tse = tse;
            _logger = logger;
            // ReadState throws IOException when the TSE's folder is gone, so an unreachable TSE
            // fails here; the snapshot is never refreshed and goes stale after later commands.
            TseStatus = new TseStatusInformation(tse.ReadState());
        }

        public TseStatusInformation TseStatus { get; }

        public static List<SwissbitHardwareDevice> GetLocalSecuritySystems()
        {
            // Find gives an empty list when SWISSBIT_TSE_DIR is unset or missing, otherwise one
            // entry per folder in path order.
            return SwissbitTse.Find().Select(tse => new SwissbitHardwareDevice(tse)).ToList();
        }

        /// <summary>
        /// Hands the command to the TSE. Where the TSE can't be reached or fails, the ResultCode is
        /// Failed, or the exception is thrown when throwOnError is set.
        /// </summary>
        public TseCommandResponse Command(TseCmdBase command, bool throwOnError)
        {
            try
            {
                // The TSE's answers carry the names of TseCommandStatusResponse's members.
                var answer = command.Execute(_tse);
                _logger.LogInformation("TSE {Tse}: {Command} answered {Answer}", _tse.Name, command.GetType().Name, answer);
                // Success here only means an answer came back; the TSE's verdict is in
                // CommandResponse, so a wrong pin gives Success with WrongAdminPin. An answer name
                // with no counterpart makes Enum.Parse throw, which is handled as a failure.
                return new TseCommandResponse
                {
                    ResultCode = TseCommandResult.Success,
                    CommandResponse = (TseCommandStatusResponse)Enum.Parse(typeof(TseCommandStatusResponse), answer.ToString())
                };
            }
            catch (Exception e)
            {
                _logger.LogError(e, "TSE {Tse}: {Command} failed", _tse.Name, command.GetType().Name);
                if (throwOnError)
                    throw;
                // CommandResponse stays at its default, NoAnswer.
                return new TseCommandResponse { ResultCode = TseCommandResult.Failed };
            }
        }

        /// <summary>
        /// Hashed from the seed, not read from the TSE: index 0 is the six-digit PUK, 1 the admin
        /// pin, 2 the time admin pin.
        /// </summary>
        public string GetInitialAdminPuk(string securitySeed) => SwissbitTse.InitialCredentials(securitySeed)[0];

        public string GetInitialAdminPin(string securitySeed) => SwissbitTse.InitialCredentials(securitySeed)[1];

        public string GetInitialTimeAdminPin(string securitySeed) => SwissbitTse.InitialCredentials(securitySeed)[2];

        public List<string> ListRegisteredClients(string adminPin) => AsAdmin(adminPin, () => _tse.ListClients());

        public override Guid ExportFullTar(Stream stream, string adminPin)
        {
            return AsAdmin(adminPin, () =>
            {
                // Ensure throws on NotAuthenticated or any other failure before the id from the
                // out parameter is returned.
                Ensure("Export", _tse.ExportTar(stream, out var exportId));
                return exportId;
            });
        }

        public override void CommitTarExport(Guid exportId, bool deleteData)
        {
            // With deleteData, as many entries are removed from the start of the log as it held at
            // export: five exported, then the export's own line added, leaves that line and later
            // ones.
            Ensure("Commit of export " + exportId, _tse.CommitExport(exportId, deleteData));
        }

        public void FirmwareUpdate(string firmwareFile, Version version)
        {
            Ensure("Firmware update to " + version, _tse.UpdateFirmware(File.ReadAllBytes(firmwareFile), version));
        }

        /// <summary>
        /// Logs user 1 in with the admin pin, does the work and logs out.
        /// </summary>
        private T AsAdmin<T>(string adminPin, Func<T> work)
        {
            // A TSE that rejects the pin still yields ResultCode Success, so CommandResponse is
            // what decides.
            var login = Command(new TseCmdLogin(1, adminPin), true);
            if (login.CommandResponse != TseCommandStatusResponse.Success)
                throw new InvalidOperationException("Login of the admin failed: " + login.CommandResponse);
            try
            {
                return work();
            }
            finally
            {
                // In finally, so the admin is logged out even when work throws.
                Command(new TseCmdLogout(1), true);
            }
        }

        private void Ensure(string operation, TseAnswer answer)
        {
            _logger.LogInformation("TSE {Tse}: {Operation} answered {Answer}", _tse.Name, operation, answer);
            if (answer != TseAnswer.Success)
                throw new InvalidOperationException($"{operation} failed: {answer}");
        }
    }
}
