/*
 * Checks the guards the form applies before it talks to a TSE, and how it reports refused logins,
 * TSE answers and hardware errors. Most tests assert that nothing reached the TSE, through the
 * driver's Untouched flag or by comparing stored fields, after an input or state rule stopped a
 * job.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Extensions.Logging.Abstractions;
using RetailForce.Fiscalisation.Implementation.Germany.Tse;
using RetailForce.Fiscalisation.Implementation.Germany.Tse.Swissbit.Commands;
using Xunit;

namespace SwissbitTest.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void WithNoTseChosenNothingIsSent()
        {
            using (var form = new FormDriver())
            {
                // Clearing the selection must reset all three credential labels to "---".
                form.Get<ComboBox>("cmbTse").SelectedIndex = -1;
                Assert.Equal(new[] { "---", "---", "---" }, new[] { form["lblAdminPuk"], form["lblAdminPin"], form["lblTimeAdminPin"] });
                form["txtCashRegisterId"] = "KASSE1";
                foreach (var handler in new[] { "btnRunSelfTest1_Click", "btnRegister_Click", "btnDeregisterClient_Click", "btnUpdateTime_Click",
                    "btnEnableCtssInterface_Click", "btnDisableCtssInterface_Click", "btnInitialize_Click", "btnGetRegisterList_Click", "btnUpdateFirmware_Click",
                    "btnChangePuk_Click", "btnChangePin_Click", "btnChangeTimeAdminPin_Click", "btnUnblockUser_Click", "btnUnblockTimeAdmin_Click" })
                {
                    // All fourteen handlers, whatever their prompts, must stop at the same message
                    // when no TSE is chosen.
                    form.Click(handler);
                    Assert.Equal("First choose a tse from available tse's.", form.Messages.Single());
                }
                Assert.True(form.Untouched);
            }
        }

        [Fact]
        public void WhatTheUserTypedIsCheckedBeforeAnythingIsSent()
        {
            using (var form = new FormDriver())
            {
                // Each tuple is a handler, its prompt answer and the expected message; the empty
                // cash register id and pins one digit too short or too long must each be refused.
                foreach (var (handler, answer, message) in new[]
                {
                    ("btnRunSelfTest1_Click", null, "Please enter a valid cash register id."),
                    ("btnRegister_Click", null, "No register defined."),
                    ("btnDeregisterClient_Click", null, "No register defined."),
                    ("btnUpdateFirmware_Click", null, "Please select one registered client."),
                    ("btnChangePuk_Click", "12345", "Admin puk must contain 6 digits."),
                    ("btnChangePin_Click", "1234", "Admin pin must contain 5 digits."),
                    ("btnChangeTimeAdminPin_Click", "123456", "Time admin pin must contain 5 digits."),
                    ("btnUnblockUser_Click", "1234", "Admin pin must contain 5 digits."),
                    ("btnUnblockTimeAdmin_Click", "123456", "Time admin pin must contain 5 digits.")
                })
                {
                    form.Click(handler, answer);
                    Assert.Equal(message, form.Messages.Last());
                }
                Assert.True(form.Untouched);
            }
        }

        [Fact]
        public void PinChangeBeforePukChangeAndFailedAdminLoginRunNothing()
        {
            using (var form = new FormDriver())
            {
                var secrets = form.Tse.Secrets;
                // Changed[0] is still false, so the pin change must be refused and the secrets
                // left as they are.
                form.Click("btnChangePin_Click", "11111");
                Assert.Contains("Please change first the admin puk before you can change the admin pin.", form.Messages);
                Assert.Equal(secrets, form.Tse.Secrets);

                // Changing the admin pin directly on the device makes the pin the form derives
                // wrong; the form's failed login must leave the CTSS interface off and the
                // device's own session in place.
                form.Device.ChangePin(1, secrets[1], "99999");
                form.Device.Login(1, "99999");
                form.Click("btnEnableCtssInterface_Click");
                Assert.Equal("Unable to logon admin user", form.Messages.Single());
                Assert.False(form.Tse.CtssInterfaceActive);
                Assert.Equal(new[] { 1 }, form.Tse.LoggedIn);
            }
        }

        [Fact]
        public void RepeatedRegistrationAndUnknownClientsAreNotReportedAsSuccess()
        {
            using (var form = new FormDriver())
            {
                form["txtCashRegisterId"] = "KASSE1";
                // The TSE answers Success to a repeated id and keeps one entry; the test expects
                // the form to show that answer through its error message anyway.
                form.Click("btnRegister_Click");
                form.Click("btnRegister_Click");
                Assert.Equal("Command completed with following error: Success", form.Messages.Single());

                form["txtCashRegisterId"] = "KASSE2";
                // KASSE2 was never registered, so deregistering it gets UnknownClient.
                form.Click("btnDeregisterClient_Click");
                Assert.Equal("Command completed with following error: UnknownClient", form.Messages.Single());
                // The client list now holds KASSE1, so a self test for another id is refused and
                // the passed flag stays false.
                form.Click("btnRunSelfTest1_Click");
                Assert.Equal("Client KASSE2 is not register at the tse.", form.Messages.Single());
                Assert.False(form.Status.TseSecuritySelfTestPassed);
            }
        }

        [Fact]
        public void FirmwareUpdateIsRefusedBeforeAPassedSelfTest()
        {
            using (var form = new FormDriver())
            {
                form["txtCashRegisterId"] = "KASSE1";
                // No self test has passed, so the update must stop before any TSE call or backup
                // file on the desktop.
                form.Click("btnUpdateFirmware_Click");
                Assert.Equal("You have to do a self test in front of the update firmware (with registered client).", form.Messages.Single());
                Assert.True(form.Untouched);
                Assert.Empty(Directory.GetFiles(form.Desktop));
            }
        }

        [Fact]
        public void HardwareFailsWhereTheTseCantBeReachedOrTheAdminPinIsWrong()
        {
            using (var form = new FormDriver())
            {
                // Opens the single TSE without the form; "00000" is expected to be a wrong admin
                // pin, so both calls must throw before any byte reaches the stream.
                var tse = SwissbitHardware.GetLocalSecuritySystems().Single().CreateInterface(NullLogger.Instance);
                Assert.Throws<InvalidOperationException>(() => tse.ListRegisteredClients("00000"));
                var stream = new MemoryStream();
                Assert.Throws<InvalidOperationException>(() => tse.ExportFullTar(stream, "00000"));
                Assert.Equal(0, stream.Length);

                // Without its folder, ReadState throws IOException; with false, Command must
                // report Failed, and with true it must let the exception through.
                Directory.Delete(Path.Combine(form.Dir, "tse", "tse1"), true);
                Assert.Equal(TseCommandResult.Failed, tse.Command(new TseCmdSelfTestRun("KASSE1"), false).ResultCode);
                Assert.Throws<IOException>(() => tse.Command(new TseCmdSelfTestRun("KASSE1"), true));
            }
        }

        [Fact]
        public void OnlyTheCredentialsOfTheTsesSeedLogIn()
        {
            using (var form = new FormDriver())
            {
                var combo = form.Get<ComboBox>("cmbTse");
                string[] Labels() => new[] { form["lblAdminPuk"], form["lblAdminPin"], form["lblTimeAdminPin"] };
                var initial = Labels();
                // The labels depend only on the seed, so reselecting with it unchanged must repeat
                // them.
                combo.SelectedIndex = -1;
                combo.SelectedIndex = 0;
                Assert.Equal(initial, Labels());

                // A different seed must change each of the three labels.
                form["txtSecuritySeed"] = "AnotherSeed";
                combo.SelectedIndex = -1;
                combo.SelectedIndex = 0;
                Assert.All(initial.Zip(Labels(), (a, b) => a != b), Assert.True);

                // Each job tries one secret: the PUK, the admin pin and the time admin pin. Each
                // wrong check adds one failure, giving [1, 1, 1], below the three that block.
                form.Click("btnChangePuk_Click", "654321");
                Assert.Equal("Authentication failed: WrongPUK.", form.Messages.Last());
                form.Click("btnInitialize_Click");
                Assert.Equal("Unable to logon admin user", form.Messages.Single());
                form.Click("btnUpdateTime_Click");
                Assert.Equal("Unable to logon admin user", form.Messages.Single());
                Assert.Equal(new[] { 1, 1, 1 }, form.Tse.Failures);
            }
        }
    }
}
