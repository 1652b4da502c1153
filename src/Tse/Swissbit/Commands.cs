/*
 * Wraps each TSE operation as a command object: the primary constructor captures the arguments and
 * Execute forwards them to one SwissbitTse call, returning its answer. Each call reads tse.xml,
 * applies the change, appends a log line and writes the state back, so a login carries over to
 * later commands.
 */
using Swissbit;

namespace RetailForce.Fiscalisation.Implementation.Germany.Tse.Swissbit.Commands
{
    /// <summary>
    /// userId indexes the secret array: 1 checks the admin pin and 2 the time admin pin; three
    /// wrong pins in a row block it.
    /// </summary>
    public class TseCmdLogin(int userId, string pin) : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.Login(userId, pin);
    }

    public class TseCmdLogout(int userId) : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.Logout(userId);
    }

    public class TseCmdChangePuk(string puk, string newPuk) : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.ChangePuk(puk, newPuk);
    }

    public class TseCmdChangePin(int userId, string pin, string newPin) : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.ChangePin(userId, pin, newPin);
    }

    /// <summary>
    /// Checked against the PUK; success sets the new pin and clears that user's failure count,
    /// which lifts a block.
    /// </summary>
    public class TseCmdUnblockUser(int userId, string puk, string newPin) : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.UnblockUser(userId, puk, newPin);
    }

    public class TseCmdRegisterClient(string clientId) : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.RegisterClient(clientId);
    }

    public class TseCmdDeregisterClient(string clientId) : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.DeregisterClient(clientId);
    }

    /// <summary>
    /// Needs no login; with no client registered, any id passes.
    /// </summary>
    public class TseCmdSelfTestRun(string clientId) : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.SelfTest(clientId);
    }

    public class TseCmdEnableCtssInterface : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.SetCtssInterface(true);
    }

    public class TseCmdDisableCtssInterface : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.SetCtssInterface(false);
    }

    public class TseCmdUpdateTime : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.UpdateTime();
    }

    public class TseCmdInitializeTse : TseCmdBase
    {
        internal override TseAnswer Execute(SwissbitTse tse) => tse.Initialize();
    }
}
