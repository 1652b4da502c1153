/*
 * Drives the form through FormDriver, one test per job: each test fills text boxes, invokes a
 * click handler by name with an optional prompt answer, then checks the messages shown, the form's
 * status and the fields stored in the chosen TSE's folder.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Tar;
using Xunit;

namespace SwissbitTest.Tests
{
    /// <summary>
    /// One test a job of the form.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void ListsEachTse()
        {
            // FormDriver(2) is expected to yield the folders tse1 and tse2; Find sorts folders by
            // path and ToString adds the "Swissbit TSE " prefix.
            using (var form = new FormDriver(2))
                Assert.Equal(new[] { "Swissbit TSE tse1", "Swissbit TSE tse2" }, form.Get<ComboBox>("cmbTse").Items.Cast<object>().Select(i => i.ToString()));
        }

        [Fact]
        public void Reload()
        {
            using (var form = new FormDriver())
            {
                // An empty folder is a fresh TSE; the reload handler must rescan the directory and
                // leave no TSE selected.
                Directory.CreateDirectory(Path.Combine(form.Dir, "tse", "tse2"));
                form.Click("btnReload_Click");
                Assert.Equal(2, form.Get<ComboBox>("cmbTse").Items.Count);
                Assert.Null(form.Get<ComboBox>("cmbTse").SelectedItem);
            }
        }

        [Fact]
        public void ChoosingDerivesInitialCredentials()
        {
            using (var form = new FormDriver())
            {
                // A TSE without tse.xml holds the factory-seed credentials, so the labels must
                // show exactly those, in PUK, admin pin, time admin pin order.
                Assert.Equal(form.Tse.Secrets, new[] { form["lblAdminPuk"], form["lblAdminPin"], form["lblTimeAdminPin"] });
                Assert.False(form.Status.InitialPukChanged);
            }
        }

        [Fact]
        public void RunSelfTest()
        {
            using (var form = new FormDriver())
            {
                form["txtCashRegisterId"] = "KASSE1";
                // KASSE1 is not registered, yet it passes because the client list is empty.
                form.Click("btnRunSelfTest1_Click");
                Assert.Equal("Self test successful!", form.Messages.Single());
                Assert.True(form.Status.TseSecuritySelfTestPassed);
            }
        }

        [Fact]
        public void ChangePuk()
        {
            using (var form = new FormDriver())
            {
                // The second argument answers the form's prompt; six digits pass the length rule,
                // and the new PUK must reach the TSE, Changed[0] and the PUK box.
                form.Click("btnChangePuk_Click", "654321");
                Assert.Equal("654321", form.Tse.Secrets[0]);
                Assert.True(form.Status.InitialPukChanged);
                Assert.Equal("654321", form["txtAdminPuk"]);

                // Each state-changing TSE call appends one log line through Run, so an unchanged
                // count after a cancelled prompt shows nothing was sent.
                var log = form.Tse.Log.Count;
                form.Click("btnChangePuk_Click", FormDriver.Cancel);
                Assert.Equal(log, form.Tse.Log.Count);
            }
        }

        [Theory]
        [InlineData("btnChangePin_Click", 1)]
        [InlineData("btnChangeTimeAdminPin_Click", 2)]
        public void ChangePin(string handler, int user)
        {
            using (var form = new FormDriver())
            {
                // A pin can only be changed once the PUK has been changed, so the PUK change comes
                // first.
                form.Click("btnChangePuk_Click", "654321");
                form.Click(handler, "11111");
                Assert.Equal("11111", form.Tse.Secrets[user]);
                Assert.True(form.Tse.Changed[user]);
                // The handler must log the user out again after changing the pin.
                Assert.Empty(form.Tse.LoggedIn);
            }
        }

        [Fact]
        public void RegisterCashRegister()
        {
            using (var form = new FormDriver())
            {
                form["txtCashRegisterId"] = "KASSE1";
                form.Click("btnRegister_Click");
                Assert.Equal(1, form.Status.RegisteredClients);
                Assert.Equal("Client KASSE1 successfully registered.", form.Messages.Single());
            }
        }

        [Fact]
        public void UpdateTime()
        {
            using (var form = new FormDriver())
            {
                // Setting the time needs the time admin (user 2) logged in; the empty list shows
                // the handler logged out afterwards.
                form.Click("btnUpdateTime_Click");
                Assert.NotNull(form.Status.TimeSet);
                Assert.Empty(form.Tse.LoggedIn);
            }
        }

        [Fact]
        public void EnableAndDisableCtssInterface()
        {
            using (var form = new FormDriver())
            {
                form.Click("btnEnableCtssInterface_Click");
                Assert.True(form.Status.TseSecurityCtssInterfaceActive);
                form.Click("btnDisableCtssInterface_Click");
                Assert.False(form.Status.TseSecurityCtssInterfaceActive);
            }
        }

        [Fact]
        public void InitializeTse()
        {
            using (var form = new FormDriver())
            {
                form.Click("btnInitialize_Click");
                Assert.True(form.Status.Initialized);
            }
        }

        [Fact]
        public void ListRegisteredClients()
        {
            using (var form = new FormDriver())
            {
                // Clients are appended in order, so the list box must show them in registration
                // order.
                foreach (var id in new[] { "KASSE1", "KASSE2" })
                {
                    form["txtCashRegisterId"] = id;
                    form.Click("btnRegister_Click");
                }
                form.Click("btnGetRegisterList_Click");
                Assert.Equal(new[] { "KASSE1", "KASSE2" }, form.Get<ListBox>("lstRegisteredClients").Items.Cast<string>());
            }
        }

        [Theory]
        [InlineData("btnUnblockUser_Click", 1, "txtAdminPin")]
        [InlineData("btnUnblockTimeAdmin_Click", 2, "txtTimeAdminPin")]
        public void UnblockUser(string handler, int user, string pinBox)
        {
            using (var form = new FormDriver())
            {
                // Three wrong logins raise Failures[user] to 3, which blocks the pin; unblocking
                // checks the PUK instead and resets the count to 0.
                for (var i = 0; i < 3; i++)
                    form.Device.Login(user, "00000");
                form.Click(handler, "33333");
                Assert.Equal("33333", form.Tse.Secrets[user]);
                Assert.Equal(0, form.Tse.Failures[user]);
                Assert.Equal("33333", form[pinBox]);
            }
        }

        [Fact]
        public void DeregisterClient()
        {
            using (var form = new FormDriver())
            {
                form["txtCashRegisterId"] = "KASSE1";
                form.Click("btnRegister_Click");
                form.Click("btnDeregisterClient_Click");
                Assert.Equal(0, form.Status.RegisteredClients);
                Assert.Equal("Client KASSE1 successfully deregistered.", form.Messages.Single());
            }
        }

        [Fact]
        public void UpdateFirmware()
        {
            using (var form = new FormDriver())
            {
                // The firmware update is refused until a self test has passed.
                form["txtCashRegisterId"] = "KASSE1";
                form.Click("btnRunSelfTest1_Click");
                var file = Path.Combine(form.Dir, "fw_v1_2_3.upd");
                File.WriteAllText(file, "firmware");
                form.Click("btnUpdateFirmware_Click", file);

                // The test expects the version to come from the file name, with fw_v1_2_3.upd
                // giving 1.2.3.
                Assert.Equal("1.2.3", form.Tse.FirmwareVersion);
                // An empty export list shows that the backup export was committed.
                Assert.Empty(form.Tse.Exports);
                // The backup on the desktop must be a TAR whose log.txt holds the line Run
                // appended for the earlier self test.
                using (var tar = new TarInputStream(File.OpenRead(Directory.GetFiles(form.Desktop, "*.tarbackup").Single()), null))
                using (var log = new StreamReader(tar))
                {
                    Assert.Equal("log.txt", tar.GetNextEntry().Name);
                    Assert.Contains("self test for client KASSE1: Success", log.ReadToEnd());
                }

                // Deselecting and reselecting derives credentials from the new seed, which no
                // longer log in; the update must then throw and still re-enable the form.
                form["txtSecuritySeed"] = "AnotherSeed";
                form.Get<ComboBox>("cmbTse").SelectedIndex = -1;
                form.Get<ComboBox>("cmbTse").SelectedIndex = 0;
                Assert.Throws<System.InvalidOperationException>(() => form.Click("btnUpdateFirmware_Click", file));
                Assert.True(form.Form.Enabled);
            }
        }
    }
}
