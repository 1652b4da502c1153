// Stands in for the Swissbit TSE hardware and its library, which this machine lacks. Each folder
// under the directory that the environment variable SWISSBIT_TSE_DIR names is one plugged-in TSE;
// an empty folder is a TSE fresh from the factory. The TSE keeps its state in tse.xml in its folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Tar;

namespace Swissbit
{
    /// <summary>
    /// The TSE's answer to an operation.
    /// </summary>
    public enum TseAnswer
    {
        Success,
        WrongPUK,
        WrongAdminPin,
        WrongTimeAdminPIN,
        PukBlocked,
        AdminPinBlocked,
        TimeAdminPinBlocked,
        NotAuthenticated,
        UnknownClient,
        UnknownExport
    }

    /// <summary>
    /// An export whose log entries are not committed yet.
    /// </summary>
    public class TseExport
    {
        public Guid Id;
        public int Entries;
    }

    /// <summary>
    /// What the TSE keeps. Index 0 of the secret arrays is the PUK, index 1 the admin pin (user 1)
    /// and index 2 the time admin pin (user 2).
    /// </summary>
    public class TseState
    {
        public string[] Secrets;
        public int[] Failures = new int[3];
        public bool[] Changed = new bool[3];
        public List<int> LoggedIn = new List<int>();
        public List<string> Clients = new List<string>();
        public bool SelfTestPassed;
        public bool CtssInterfaceActive;
        public bool Initialized;
        public DateTime? TimeSet;
        public string FirmwareVersion = "1.0.0";
        public List<string> Log = new List<string>();
        public List<TseExport> Exports = new List<TseExport>();
    }

    /// <summary>
    /// One plugged-in TSE.
    /// </summary>
    public class SwissbitTse
    {
        public const string FactorySeed = "SwissbitSwissbit";

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(TseState));
        private static readonly TseAnswer[] Wrong = { TseAnswer.WrongPUK, TseAnswer.WrongAdminPin, TseAnswer.WrongTimeAdminPIN };
        private static readonly TseAnswer[] Blocked = { TseAnswer.PukBlocked, TseAnswer.AdminPinBlocked, TseAnswer.TimeAdminPinBlocked };

        private readonly string _folder;

        private SwissbitTse(string folder)
        {
            _folder = folder;
        }

        public string Name => Path.GetFileName(_folder);

        private string StateFile => Path.Combine(_folder, "tse.xml");

        public static IEnumerable<SwissbitTse> Find()
        {
            var dir = Environment.GetEnvironmentVariable("SWISSBIT_TSE_DIR");
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                return Enumerable.Empty<SwissbitTse>();
            return Directory.GetDirectories(dir).OrderBy(d => d).Select(d => new SwissbitTse(d)).ToList();
        }

        /// <summary>
        /// The initial PUK (6 digits), admin pin and time admin pin (5 digits each) of a security
        /// seed, in the order of <see cref="TseState.Secrets"/>.
        /// </summary>
        public static string[] InitialCredentials(string seed)
        {
            byte[] hash;
            using (var sha = SHA256.Create())
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(seed));
            string Digits(int offset, int length) => (BitConverter.ToUInt32(hash, offset) % (uint)Math.Pow(10, length)).ToString("D" + length);
            return new[] { Digits(0, 6), Digits(4, 5), Digits(8, 5) };
        }

        public TseState ReadState()
        {
            if (!Directory.Exists(_folder))
                throw new IOException($"TSE {Name} can't be reached.");
            if (!File.Exists(StateFile))
                return new TseState { Secrets = InitialCredentials(FactorySeed) };
            using (var file = File.OpenRead(StateFile))
                return (TseState)Serializer.Deserialize(file);
        }

        /// <summary>
        /// Runs an operation on the stored state, logs it with its time and stores the state.
        /// </summary>
        private TseAnswer Run(string operation, Func<TseState, TseAnswer> action)
        {
            var state = ReadState();
            var answer = action(state);
            state.Log.Add($"{DateTime.Now:O} {operation}: {answer}");
            using (var file = File.Create(StateFile))
                Serializer.Serialize(file, state);
            return answer;
        }

        private static TseAnswer AsUser(int user, TseState state, Action action)
        {
            if (!state.LoggedIn.Contains(user))
                return TseAnswer.NotAuthenticated;
            action();
            return TseAnswer.Success;
        }

        /// <summary>
        /// Checks the secret at index. Three wrong in a row block it until it is set again.
        /// </summary>
        private static TseAnswer Check(TseState state, int index, string value, Action onSuccess)
        {
            if (state.Failures[index] >= 3)
                return Blocked[index];
            if (state.Secrets[index] != value)
            {
                state.Failures[index]++;
                return Wrong[index];
            }
            state.Failures[index] = 0;
            onSuccess();
            return TseAnswer.Success;
        }

        private static void Set(TseState state, int index, string value)
        {
            state.Secrets[index] = value;
            state.Failures[index] = 0;
            state.Changed[index] = true;
        }

        public TseAnswer Login(int user, string pin) => Run($"login user {user}", s => Check(s, user, pin, () =>
        {
            if (!s.LoggedIn.Contains(user)) s.LoggedIn.Add(user);
        }));

        public TseAnswer Logout(int user) => Run($"logout user {user}", s =>
        {
            s.LoggedIn.Remove(user);
            return TseAnswer.Success;
        });

        public TseAnswer ChangePuk(string puk, string newPuk) => Run("change puk", s => Check(s, 0, puk, () => Set(s, 0, newPuk)));

        public TseAnswer ChangePin(int user, string pin, string newPin) => Run($"change pin of user {user}", s => Check(s, user, pin, () => Set(s, user, newPin)));

        public TseAnswer UnblockUser(int user, string puk, string newPin) => Run($"unblock user {user}", s => Check(s, 0, puk, () => Set(s, user, newPin)));

        public TseAnswer RegisterClient(string clientId) => Run($"register client {clientId}", s => AsUser(1, s, () =>
        {
            if (!s.Clients.Contains(clientId)) s.Clients.Add(clientId);
        }));

        public TseAnswer DeregisterClient(string clientId) => Run($"deregister client {clientId}", s =>
            !s.LoggedIn.Contains(1) ? TseAnswer.NotAuthenticated : s.Clients.Remove(clientId) ? TseAnswer.Success : TseAnswer.UnknownClient);

        public TseAnswer SetCtssInterface(bool active) => Run($"ctss interface active {active}", s => AsUser(1, s, () => s.CtssInterfaceActive = active));

        public TseAnswer Initialize() => Run("initialize", s => AsUser(1, s, () => s.Initialized = true));

        public TseAnswer UpdateTime() => Run("update time", s => AsUser(2, s, () => s.TimeSet = DateTime.Now));

        public TseAnswer SelfTest(string clientId) => Run($"self test for client {clientId}", s =>
        {
            if (s.Clients.Count > 0 && !s.Clients.Contains(clientId))
                return TseAnswer.UnknownClient;
            s.SelfTestPassed = true;
            return TseAnswer.Success;
        });

        public List<string> ListClients()
        {
            var state = ReadState();
            if (!state.LoggedIn.Contains(1))
                throw new UnauthorizedAccessException("The admin is not logged in.");
            return state.Clients;
        }

        /// <summary>
        /// Writes the log as a TAR to the stream. The export stays open until it is committed.
        /// </summary>
        public TseAnswer ExportTar(Stream stream, out Guid exportId)
        {
            var id = exportId = Guid.NewGuid();
            return Run($"export {id}", s => AsUser(1, s, () =>
            {
                var log = Encoding.UTF8.GetBytes(string.Concat(s.Log.Select(l => l + "\n")));
                using (var tar = new TarOutputStream(stream, Encoding.UTF8) { IsStreamOwner = false })
                {
                    var entry = TarEntry.CreateTarEntry("log.txt");
                    entry.Size = log.Length;
                    tar.PutNextEntry(entry);
                    tar.Write(log, 0, log.Length);
                    tar.CloseEntry();
                }
                s.Exports.Add(new TseExport { Id = id, Entries = s.Log.Count });
            }));
        }

        /// <summary>
        /// Commits an export; deleteLog removes the exported entries from the log.
        /// </summary>
        public TseAnswer CommitExport(Guid exportId, bool deleteLog) => Run($"commit export {exportId}", s =>
        {
            var export = s.Exports.Find(e => e.Id == exportId);
            if (export == null)
                return TseAnswer.UnknownExport;
            if (deleteLog)
                s.Log.RemoveRange(0, export.Entries);
            s.Exports.Remove(export);
            return TseAnswer.Success;
        });

        public TseAnswer UpdateFirmware(byte[] firmware, Version version) => Run($"firmware update to {version} ({firmware.Length} bytes)", s =>
        {
            s.FirmwareVersion = version.ToString();
            return TseAnswer.Success;
        });
    }
}
