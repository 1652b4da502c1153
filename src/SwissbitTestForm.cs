/*
 * Windows Forms test tool that finds TSE devices attached to this machine, lets the user pick one
 * and sends commands to it. Picking an entry in cmbTse creates the _tse interface, shows its
 * TseStatus in the property grid and, if a seed is typed, fills the initial puk and pin labels
 * from it. Every button goes through _AccessTse or _AccessTseFunction, which need a selected
 * device, and then through _ExecuteCommand, which runs one command and creates the interface again
 * so the grid and later checks see the new status. Admin commands log in user 1 (admin pin) or
 * user 2 (time admin pin), run the command and log out again. The _Get helpers pick the typed
 * value or the initial value, based on whether the status says the initial one was changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Logging.Abstractions;
using RetailForce.Fiscalisation.Implementation.Germany.Tse;
using RetailForce.Fiscalisation.Implementation.Germany.Tse.Swissbit.Commands;

namespace SwissbitTest
{
    /// <summary>
    /// Form with the device picker, the status grid, the seed and secret fields, and the numbered
    /// buttons for the setup steps and the extra commands.
    /// </summary>
    public class SwissbitTestForm : Form
    {
        /// <summary>
        /// Null while no device is selected. _ExecuteCommand replaces it after each command, so
        /// code that reads _tse.TseStatus afterwards sees the status as it was after that command.
        /// </summary>
        private SwissbitHardware _tse;

        private ComboBox cmbTse;
        private PropertyGrid grdStatus;
        private Label lblChoose;
        private Label lblSecuritySeed;
        private TextBox txtSecuritySeed;
        private Label lblAdminPukLabel;
        private Label lblAdminPinLabel;
        private Label lblTimeAdminPinLabel;
        /// <summary>
        /// lblTimeAdminPin, lblAdminPin and lblAdminPuk show the initial values derived from the
        /// seed, or "---" when none were derived; _ChangePukOrPin treats "---" as meaning that no
        /// initial puk is known.
        /// </summary>
        private Label lblTimeAdminPin;
        private Label lblAdminPin;
        private Label lblAdminPuk;
        private Button btnRunSelfTest1;
        private Button btnChangePuk;
        private Button btnChangePin;
        private Button btnChangeTimeAdminPin;
        private Label label1;
        private TextBox txtCashRegisterId;
        private Button btnRegister;
        private Button btnRunSelfTest2;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Button btnUpdateTime;
        private Label label8;
        private Button btnEnableCtssInterface;
        private Label label10;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblStatus;
        private Button btnReload;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private Button btnGetRegisterList;
        private ListBox lstRegisteredClients;
        private TabPage tabPage2;
        private Button btnDeregisterClient;
        private Button btnDecommisionTse;
        private Button btnUnblockUser;
        private Button btnDisableCtssInterface;
        /// <summary>
        /// These three boxes hold the current puk and pins. The _Get helpers read them once the
        /// status reports that the initial value was changed, and successful change and unblock
        /// actions write the new value back here.
        /// </summary>
        private TextBox txtAdminPuk;
        private TextBox txtAdminPin;
        private TextBox txtTimeAdminPin;
        private Button btnUnblockTimeAdmin;
        private Label label9;
        private Button btnInitialize;
        private Button btnUpdateFirmware;
        private OpenFileDialog openFileDialog1;
        private IContainer components = null;

        public SwissbitTestForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the action only if a device is selected; otherwise it shows a hint and does
        /// nothing.
        /// </summary>
        private void _AccessTse(Action tseAccessAction)
        {
            if (_tse != null)
            {
                tseAccessAction();
            }
            else
            {
                MessageBox.Show("First choose a tse from available tse's.");
            }
        }

        /// <summary>
        /// Returns the action's result, or false after the hint when no device is selected. Callers
        /// pass () =&gt; true just to test for a selection before opening a prompt.
        /// </summary>
        private bool _AccessTseFunction(Func<bool> tseAccessAction)
        {
            if (_tse != null)
            {
                return tseAccessAction();
            }

            MessageBox.Show("First choose a tse from available tse's.");
            return false;
        }

        /// <summary>
        /// Shared path for single TSE commands. It shows a wait cursor and the status text, runs
        /// the command, refreshes _tse and the grid, and always restores the cursor and the
        /// "Ready." text.
        /// </summary>
        private TseCommandResponse _ExecuteCommand(TseCmdBase command, string statusMessage)
        {
            var currentCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The label is changed and then repainted, and pending messages are pumped, so the
                // text shows before the blocking call ties up the UI thread.
                lblStatus.Text = statusMessage;
                statusStrip1.Invalidate();
                statusStrip1.Update();
                statusStrip1.Refresh();
                Application.DoEvents();

                var result = _tse.Command(command, false);

                // Refresh status
                if (cmbTse.SelectedItem != null)
                {
                    // A new interface is built from the selected device, and its TseStatus then
                    // reflects what the command changed; success checks passed in by callers read
                    // this refreshed status.
                    _tse = ((Swissbit.SwissbitHardwareDevice)cmbTse.SelectedItem).CreateInterface(NullLogger.Instance);
                    grdStatus.SelectedObject = _tse.TseStatus;
                }
                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                // After showing the message the exception goes on to the caller, so nothing after
                // the failed command in that caller runs.
                throw;
            }
            finally
            {
                lblStatus.Text = @"Ready.";
                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// Returns true only when both the transport result and the device response are Success. It
        /// needs a known initial puk, and pukChangedFunc must be true first; the caller's
        /// precondition message is fixed to the admin pin wording.
        /// </summary>
        private bool _ChangePukOrPin(string newSecurable, string securableCaption, Func<bool> pukChangedFunc, TseCmdBase tseCommand, string pinBlockedMessage)
        {
            return _AccessTseFunction(() =>
            {
                if (lblAdminPuk.Text == @"---")
                {
                    MessageBox.Show(@"Please load inital admin puk by entering Security Seed and clicking Set.");
                    return false;
                }

                // Pin changes pass InitialPukChanged here, so the puk has to be changed first; the
                // puk change itself passes () => true.
                if (pukChangedFunc() == false)
                {
                    MessageBox.Show("Please change first the admin puk before you can change the admin pin.");
                    return false;
                }

                var result = _ExecuteCommand(tseCommand, $"Changing {securableCaption} ...");

                if (result.ResultCode == TseCommandResult.Success && result.CommandResponse == TseCommandStatusResponse.Success)
                {
                    MessageBox.Show($@"Tse {securableCaption} successfully changed to {newSecurable}. Please note this information, if lost, tse is no longer usable.");
                    return true;
                }

                // If the transport itself fails, no message is shown and false is returned.
                if (result.ResultCode == TseCommandResult.Success)
                {
                    switch (result.CommandResponse)
                    {
                        case TseCommandStatusResponse.WrongAdminPuk:
                        case TseCommandStatusResponse.WrongAdminPin:
                        case TseCommandStatusResponse.WrongPUK:
                        case TseCommandStatusResponse.WrongPIN:
                        case TseCommandStatusResponse.WrongTimeAdminPIN:
                            MessageBox.Show($@"Authentication failed: {result.CommandResponse}.");
                            break;
                        // A blocked PUK or pin shows the caller's blocked message.
                        case TseCommandStatusResponse.PukBlocked:
                        case TseCommandStatusResponse.AdminPinBlocked:
                        case TseCommandStatusResponse.TimeAdminPinBlocked:
                            MessageBox.Show(pinBlockedMessage);
                            break;
                        default:
                            MessageBox.Show($@"Command Completed, but not successful, error: {result.CommandResponse}.");
                            break;
                    }
                }

                return false;
            });
        }

        /// <summary>
        /// userId 1 is the admin and 2 the time admin, as the callers use them. The text of the
        /// blocked message is built from the caption, e.g. "admin is blocked. ...".
        /// </summary>
        private bool _ChangePin(int userId, string currentPin, string newPin, string securableCaption)
        {
            return _ChangePukOrPin(newPin, securableCaption, () => _tse.TseStatus.InitialPukChanged, new TseCmdChangePin(userId, currentPin, newPin),
                securableCaption + " is blocked. Unblock user using command TseCmdUnblockUser.");
        }

        /// <summary>
        /// Runs the self test for the client ID in txtCashRegisterId. Only Success and
        /// UnknownClient get a message; any other response is silent.
        /// </summary>
        private void _RunSelfTest()
        {
            _AccessTse(() =>
            {
                if (!string.IsNullOrEmpty(txtCashRegisterId.Text))
                {
                    var result = _ExecuteCommand(new TseCmdSelfTestRun(txtCashRegisterId.Text), "Running self test...");

                    if (result.ResultCode == TseCommandResult.Success && result.CommandResponse == TseCommandStatusResponse.Success)
                    {
                        MessageBox.Show(@"Self test successful!");
                    }

                    if (result.ResultCode == TseCommandResult.Success && result.CommandResponse == TseCommandStatusResponse.UnknownClient)
                    {
                        MessageBox.Show(@"Client " + txtCashRegisterId.Text + " is not register at the tse.");
                    }
                }
                else
                {
                    MessageBox.Show("Please enter a valid cash register id.");
                }
            });
        }

        /// <summary>
        /// Shows successMessage only when the result code and the response are both Success and
        /// additionalSuccessCheck passes. Because of &amp;&amp; short-circuiting, the check runs
        /// only after a successful command and reads the status refreshed by _ExecuteCommand. An
        /// empty successMessage suppresses the success popup; any failure shows the response code.
        /// </summary>
        private void _ExecuteSingleCommand(TseCmdBase command, string statusMessage, string successMessage, Func<bool> additionalSuccessCheck)
        {
            _AccessTse(() =>
            {
                var result = _ExecuteCommand(command, statusMessage);

                if (result.ResultCode == TseCommandResult.Success && result.CommandResponse == TseCommandStatusResponse.Success && additionalSuccessCheck())
                {
                    if (!string.IsNullOrEmpty(successMessage))
                        MessageBox.Show(successMessage);
                }
                else
                {
                    MessageBox.Show(string.Format("Command completed with following error: {0}", result.CommandResponse));
                }
            });
        }

        /// <summary>
        /// The argument check runs before the device check, so a wrong userId throws even with no
        /// device selected.
        /// </summary>
        private void _ExecuteAdminSingleCommand(int userId, TseCmdBase command, string statusMessage, string successMessage, Func<bool> additionalSuccessCheck)
        {
            if (userId != 1 && userId != 2)
                throw new ArgumentOutOfRangeException("userId must be of value 1 or 2");

            _AccessTse(() =>
            {
                // User 1 logs in with the admin pin and user 2 with the time admin pin, each as
                // chosen by the _Get helpers.
                var loginResult = _ExecuteCommand(new TseCmdLogin(userId, userId == 1 ? _GetAdminPin() : _GetTimeAdminPin()),"Login user...");

                // Only the device response is tested here; on anything other than Success, the
                // command and the logout are both skipped.
                if (loginResult.CommandResponse != TseCommandStatusResponse.Success)
                {
                    MessageBox.Show("Unable to logon admin user");
                }
                else
                {
                    _ExecuteSingleCommand(command, statusMessage, successMessage, additionalSuccessCheck);
                    // Logout is sent only after a successful login, and only when the inner
                    // command did not throw.
                    _ExecuteCommand(new TseCmdLogout(userId), "Logout user");
                }
            });
        }

        /// <summary>
        /// Example: while InitialPukChanged is false, the label value derived from the seed is
        /// returned, which is "---" if no seed was used. After the change, the text box value is
        /// returned.
        /// </summary>
        private string _GetAdminPuk()
        {
            if (_tse == null)
                throw new InvalidOperationException("No tse selected.");

            return _tse.TseStatus.InitialPukChanged ? txtAdminPuk.Text : lblAdminPuk.Text;
        }

        /// <summary>
        /// Same rule for the admin pin, keyed on InitialAdminPinChanged.
        /// </summary>
        private string _GetAdminPin()
        {
            if (_tse == null)
                throw new InvalidOperationException("No tse selected.");

            return _tse.TseStatus.InitialAdminPinChanged ? txtAdminPin.Text : lblAdminPin.Text;
        }

        /// <summary>
        /// Same rule for the time admin pin, keyed on InitialTimeAdminPinChanged.
        /// </summary>
        private string _GetTimeAdminPin()
        {
            if (_tse == null)
                throw new InvalidOperationException("No tse selected.");

            return _tse.TseStatus.InitialTimeAdminPinChanged ? txtTimeAdminPin.Text : lblTimeAdminPin.Text;
        }

        /// <summary>
        /// input is overwritten with the box text even on Cancel. Callers here go on only on OK.
        /// With a width of 300, OK sits at x=140 and Cancel at x=220, each 75 wide. Cancel ends at
        /// 295, matching the 5px margin of the 290-wide text box.
        /// </summary>
        private static DialogResult ShowInputDialog(ref string input, string title = "enter value")
        {
            // The client area is 70 high, and buttons at y=39 that are 23 high end at 62, inside
            // it.
            var size = new Size(300, 70);
            var inputBox = new Form { FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = size, Text = title };

            var textBox = new TextBox { Size = new Size(size.Width - 10, 23), Location = new Point(5, 5), Text = input };
            inputBox.Controls.Add(textBox);

            var okButton = new Button { DialogResult = DialogResult.OK, Name = "okButton", Size = new Size(75, 23), Text = @"&OK", Location = new Point(size.Width - 80 - 80, 39) };
            inputBox.Controls.Add(okButton);

            var cancelButton = new Button { DialogResult = DialogResult.Cancel, Name = "cancelButton", Size = new Size(75, 23), Text = @"&Cancel", Location = new Point(size.Width - 80, 39) };
            inputBox.Controls.Add(cancelButton);

            // Enter presses OK and Escape presses Cancel.
            inputBox.AcceptButton = okButton;
            inputBox.CancelButton = cancelButton;

            DialogResult result = inputBox.ShowDialog();
            // The text is read before Dispose, while the text box still exists.
            input = textBox.Text;
            inputBox.Dispose();
            return result;
        }

        /// <summary>
        /// Fills the picker. Nothing is selected yet, so _tse stays null until the user picks an
        /// entry.
        /// </summary>
        private void SwissbitTestForm_Load(object sender, EventArgs e)
        {
            cmbTse.Items.AddRange(SwissbitHardware.GetLocalSecuritySystems().ToArray());
        }

        /// <summary>
        /// Builds the interface for the picked device, or clears everything when the selection is
        /// empty.
        /// </summary>
        private void cmbTse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbTse.SelectedItem != null)
            {
                _tse = ((Swissbit.SwissbitHardwareDevice)cmbTse.SelectedItem).CreateInterface(NullLogger.Instance);
                grdStatus.SelectedObject = _tse.TseStatus;

                // calculate seed
                if (_tse != null && !string.IsNullOrEmpty(txtSecuritySeed.Text))
                {
                    lblAdminPuk.Text = _tse.GetInitialAdminPuk(txtSecuritySeed.Text);
                    lblAdminPin.Text = _tse.GetInitialAdminPin(txtSecuritySeed.Text);
                    lblTimeAdminPin.Text = _tse.GetInitialTimeAdminPin(txtSecuritySeed.Text);
                }
            }
            else
            {
                // Resetting the labels to "---" brings back the "no initial puk" state that
                // _ChangePukOrPin checks for.
                _tse = null;
                grdStatus.SelectedObject = null;
                lblAdminPuk.Text = @"---";
                lblAdminPin.Text = @"---";
                lblTimeAdminPin.Text = @"---";
            }
        }

        private void btnRunSelfTest1_Click(object sender, EventArgs e)
        {
            _RunSelfTest();
        }

        /// <summary>
        /// The prompt starts with the current puk. A new puk must be 6 characters long, which
        /// matches the MaxLength of txtAdminPuk.
        /// </summary>
        private void btnChangePuk_Click(object sender, EventArgs e)
        {
            if (!_AccessTseFunction(() => true)) return;
            var newPuk = txtAdminPuk.Text;

            if (ShowInputDialog(ref newPuk, "enter new admin puk") != DialogResult.OK) return;

            if (newPuk.Length != 6)
            {
                MessageBox.Show(@"Admin puk must contain 6 digits.");
                return;
            }

            // The current puk comes from _GetAdminPuk, so the derived initial puk is used until
            // the status reports it changed. On success the new puk goes into txtAdminPuk for
            // later use.
            if (_ChangePukOrPin(newPuk, "admin puk", () => true, new TseCmdChangePuk(_GetAdminPuk(), newPuk),
                "Admin puk is blocked. Export data and decommision tse. You cannot use this tse longer."))
            {
                txtAdminPuk.Text = newPuk;
            }
        }

        /// <summary>
        /// A new admin pin must be 5 characters long. The change is wrapped in a login and logout
        /// of user 1 that use the current admin pin.
        /// </summary>
        private void btnChangePin_Click(object sender, EventArgs e)
        {
            if (!_AccessTseFunction(() => true)) return;
            var newPin = txtAdminPin.Text;

            if (ShowInputDialog(ref newPin, "enter new admin pin") != DialogResult.OK) return;

            if (newPin.Length != 5)
            {
                MessageBox.Show(@"Admin pin must contain 5 digits.");
                return;
            }

            // Need to log in first
            _AccessTse(() => _ExecuteCommand(new TseCmdLogin(1, _GetAdminPin()), "Login user..."));
            // The current pin is read again after the login has refreshed the status. On success
            // the new pin is stored so the next _GetAdminPin returns it.
            if (_ChangePin(1, _GetAdminPin(), newPin, "admin")) txtAdminPin.Text = newPin;
            _AccessTse(() => _ExecuteCommand(new TseCmdLogout(1), "Logout user..."));
        }

        /// <summary>
        /// Same sequence as the admin pin change, for user 2 and the time admin pin.
        /// </summary>
        private void btnChangeTimeAdminPin_Click(object sender, EventArgs e)
        {
            if (!_AccessTseFunction(() => true)) return;
            var newPin = txtTimeAdminPin.Text;

            if (ShowInputDialog(ref newPin, "enter new time admin pin") != DialogResult.OK) return;

            if (newPin.Length != 5)
            {
                MessageBox.Show(@"Time admin pin must contain 5 digits.");
                return;
            }

            // Need to log in first
            _AccessTse(() => _ExecuteCommand(new TseCmdLogin(2, _GetTimeAdminPin()), "Login user..."));
            if (_ChangePin(2, _GetTimeAdminPin(), newPin, "time admin")) txtTimeAdminPin.Text = newPin;
            _AccessTse(() => _ExecuteCommand(new TseCmdLogout(2), "Logout user..."));
        }

        /// <summary>
        /// Calls the interface directly with the admin pin rather than through _ExecuteCommand, so
        /// no wait cursor or status refresh happens.
        /// </summary>
        private void btnGetRegisterList_Click(object sender, EventArgs e)
        {
            _AccessTse(() =>
            {
                lstRegisteredClients.Items.Clear();
                lstRegisteredClients.Items.AddRange(_tse.ListRegisteredClients(_GetAdminPin()).ToArray());
            });
        }

        /// <summary>
        /// Queries the attached devices again and rebuilds the picker list.
        /// </summary>
        private void btnReload_Click(object sender, EventArgs e)
        {
            cmbTse.Items.Clear();
            cmbTse.Items.AddRange(SwissbitHardware.GetLocalSecuritySystems().ToArray());

            if (cmbTse.SelectedItem != null)
            {
                _tse = ((Swissbit.SwissbitHardwareDevice)cmbTse.SelectedItem).CreateInterface(NullLogger.Instance);
                grdStatus.SelectedObject = _tse.TseStatus;
            }
        }

        private void btnRunSelfTest2_Click(object sender, EventArgs e)
        {
            _RunSelfTest();
        }

        /// <summary>
        /// Success also needs the refreshed status to report the Ctss interface as active.
        /// </summary>
        private void btnEnableCtssInterface_Click(object sender, EventArgs e)
        {
            _ExecuteAdminSingleCommand(1, new TseCmdEnableCtssInterface(), 
                "Enabling ctss interface...", "CTSS Interface successfully enabled.",
                () => _tse.TseStatus.TseSecurityCtssInterfaceActive);
        }

        /// <summary>
        /// Runs as user 2, so the time admin pin is used for the login.
        /// </summary>
        private void btnUpdateTime_Click(object sender, EventArgs e)
        {
            _ExecuteAdminSingleCommand(2, new TseCmdUpdateTime(), 
                "Setting time...", "Update Time successfully.", () => true);
        }

        /// <summary>
        /// Success needs the refreshed status to report the Ctss interface as inactive.
        /// </summary>
        private void btnDisableCtssInterface_Click(object sender, EventArgs e)
        {
            _ExecuteAdminSingleCommand(1, new TseCmdDisableCtssInterface(), 
                "Disabling ctss interface...", "CTSS Interface successfully disabled. Please make sure to enable ctss for normal use.",
                () => !_tse.TseStatus.TseSecurityCtssInterfaceActive);
        }

        /// <summary>
        /// The prompt starts with the current admin pin, and the value entered becomes the new pin.
        /// The unblock is sent with the admin puk and needs no login.
        /// </summary>
        private void btnUnblockUser_Click(object sender, EventArgs e)
        {
            if (!_AccessTseFunction(() => true)) return;
            var adminPin = _GetAdminPin();

            if (ShowInputDialog(ref adminPin, "enter new admin pin") != DialogResult.OK) return;

            if (adminPin.Length != 5)
            {
                MessageBox.Show(@"Admin pin must contain 5 digits.");
                return;
            }

            // The success check lambda runs only when both codes are Success, so it doubles as a
            // flag telling whether to store the new pin.
            var functionSucessful = false;
            _ExecuteSingleCommand(new TseCmdUnblockUser(1, _GetAdminPuk(), adminPin),
                "Unblocking admin user...", "Admin user successfully unblocked. Please note the new pin: " + adminPin, () =>
                {
                    functionSucessful = true;
                    return true;
                });

            if (functionSucessful) txtAdminPin.Text = adminPin;
        }

        /// <summary>
        /// Success is judged by the refreshed client count. Example: with 2 clients before, it
        /// counts only if the status then shows 3.
        /// </summary>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCashRegisterId.Text))
            {
                _AccessTse(() =>
                {
                    var clientCount = _tse.TseStatus.RegisteredClients;

                    _ExecuteAdminSingleCommand(1,
                        new TseCmdRegisterClient(txtCashRegisterId.Text),
                        "Registering client...", "Client " + txtCashRegisterId.Text + " successfully registered.",
                        () => _tse.TseStatus.RegisteredClients == clientCount + 1);
                });
            }
            else
            {
                MessageBox.Show(@"No register defined.");
            }
        }

        private void btnDeregisterClient_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCashRegisterId.Text))
            {
                _AccessTse(() =>
                {
                    // Captured before the command; with 3 clients before, success needs 2
                    // afterwards.
                    var clientCount = _tse.TseStatus.RegisteredClients;

                    _ExecuteAdminSingleCommand(1,
                        new TseCmdDeregisterClient(txtCashRegisterId.Text),
                        "Deregistering client...", "Client " + txtCashRegisterId.Text + " successfully deregistered.",
                        () => _tse.TseStatus.RegisteredClients == clientCount - 1);
                });
            }
            else
            {
                MessageBox.Show(@"No register defined.");
            }
        }

        /// <summary>
        /// Unblocks user 2 with a new time admin pin, using the admin puk, and stores the pin on
        /// success.
        /// </summary>
        private void btnUnblockTimeAdmin_Click(object sender, EventArgs e)
        {
            if (!_AccessTseFunction(() => true)) return;
            var timeAdminPin = _GetTimeAdminPin();

            if (ShowInputDialog(ref timeAdminPin, "enter new time admin pin") != DialogResult.OK) return;

            if (timeAdminPin.Length != 5)
            {
                MessageBox.Show(@"Time admin pin must contain 5 digits.");
                return;
            }

            var functionSucessful = false;
            _ExecuteSingleCommand(new TseCmdUnblockUser(2, _GetAdminPuk(), timeAdminPin),
                "Unblocking time admin user...", "Time admin user successfully unblocked. Please note the new pin: " + timeAdminPin, () =>
                {
                    functionSucessful = true;
                    return true;
                });

            if (functionSucessful) txtTimeAdminPin.Text = timeAdminPin;
        }

        /// <summary>
        /// Runs as the admin user, and the response codes alone decide success.
        /// </summary>
        private void btnInitialize_Click(object sender, EventArgs e)
        {
            _ExecuteAdminSingleCommand(1, new TseCmdInitializeTse(), "Initialize tse...", "TSE successfully initialized.", () => true);
        }

        /// <summary>
        /// Needs a client ID and a passed self test first. It then asks for a firmware file,
        /// exports a full tar backup to the desktop, and runs the update.
        /// </summary>
        private void btnUpdateFirmware_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCashRegisterId.Text))
            {
                _AccessTse(() =>
                {
                    if (!_tse.TseStatus.TseSecuritySelfTestPassed)
                    {
                        MessageBox.Show("You have to do a self test in front of the update firmware (with registered client).");
                        return;
                    }

                    openFileDialog1.Multiselect = false;

                    if (openFileDialog1.ShowDialog(this) != DialogResult.OK)
                        return;

                    // The version comes from the file name. Example: "name1_2_3.bin" gives
                    // "name1_2_3", then "1_2_3" after dropping 4 characters, then "1.2.3", which
                    // parses to 1.2.3. A name without a dot, or a bad version, throws here before
                    // the form is disabled.
                    var version = System.IO.Path.GetFileName(openFileDialog1.FileName);

                    version = version.Substring(0, version.IndexOf("."));
                    version = version.Substring(4).Replace("_", ".");

                    var newVersion = Version.Parse(version);
                    // The form stays disabled during export and update and is re-enabled at the
                    // end, also when they throw.
                    Enabled = false;
                    try
                    {
                        // export to desktop
                        var desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                        // The backup file is named after the local time, e.g.
                        // 20240105093000.tarbackup, and goes in the desktop folder. The export
                        // uses the admin pin and is committed before the update starts.
                        using (var fileStream = System.IO.File.Create(System.IO.Path.Combine(desktopDir, DateTime.Now.ToString("yyyyMMddHHmmss") + ".tarbackup")))
                        {
                            var exportId = _tse.ExportFullTar(fileStream, _GetAdminPin());
                            _tse.CommitTarExport(exportId, false);
                        }

                        // The update runs on a thread pool task, but Wait blocks the UI thread
                        // until it ends, and an error from the task surfaces as an
                        // AggregateException.
                        var task = Task.Run(() =>
                        {
                            _tse.FirmwareUpdate(openFileDialog1.FileName, newVersion);
                        });

                        task.Wait();
                        MessageBox.Show("Firmware update completed");
                    }
                    finally
                    {
                        Enabled = true;
                    }
                });
            }
            else
            {
                MessageBox.Show("Please select one registered client.");
            }
        }

        /// <summary>
        /// Disposes the components container when disposing and it exists, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the click and selection handlers. The
        /// "1."–"9." labels number the buttons next to them: self test, change puk, admin pin, time
        /// admin pin, register, self test, enable Ctss, initialize, update time. MaxLength values
        /// of 6, 5 and 5 on the secret boxes match the length checks in the handlers, and layout is
        /// suspended while properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbTse = new ComboBox();
            this.grdStatus = new PropertyGrid();
            this.lblChoose = new Label();
            this.lblSecuritySeed = new Label();
            this.txtSecuritySeed = new TextBox();
            this.lblAdminPukLabel = new Label();
            this.lblAdminPinLabel = new Label();
            this.lblTimeAdminPinLabel = new Label();
            this.lblTimeAdminPin = new Label();
            this.lblAdminPin = new Label();
            this.lblAdminPuk = new Label();
            this.btnRunSelfTest1 = new Button();
            this.btnChangePuk = new Button();
            this.btnChangePin = new Button();
            this.btnChangeTimeAdminPin = new Button();
            this.label1 = new Label();
            this.txtCashRegisterId = new TextBox();
            this.btnRegister = new Button();
            this.btnRunSelfTest2 = new Button();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.btnUpdateTime = new Button();
            this.label8 = new Label();
            this.btnEnableCtssInterface = new Button();
            this.label10 = new Label();
            this.statusStrip1 = new StatusStrip();
            this.lblStatus = new ToolStripStatusLabel();
            this.btnReload = new Button();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.btnGetRegisterList = new Button();
            this.lstRegisteredClients = new ListBox();
            this.tabPage2 = new TabPage();
            this.btnUnblockTimeAdmin = new Button();
            this.btnDeregisterClient = new Button();
            this.btnDecommisionTse = new Button();
            this.btnUnblockUser = new Button();
            this.btnDisableCtssInterface = new Button();
            this.txtAdminPuk = new TextBox();
            this.txtAdminPin = new TextBox();
            this.txtTimeAdminPin = new TextBox();
            this.label9 = new Label();
            this.btnInitialize = new Button();
            this.btnUpdateFirmware = new Button();
            this.openFileDialog1 = new OpenFileDialog();
            this.statusStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbTse
            // 
            this.cmbTse.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbTse.FormattingEnabled = true;
            this.cmbTse.Location = new Point(278, 23);
            this.cmbTse.Margin = new Padding(6, 6, 6, 6);
            this.cmbTse.Name = "cmbTse";
            this.cmbTse.Size = new Size(1272, 33);
            this.cmbTse.TabIndex = 0;
            this.cmbTse.SelectedIndexChanged += new EventHandler(this.cmbTse_SelectedIndexChanged);
            // 
            // grdStatus
            // 
            this.grdStatus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grdStatus.Location = new Point(1078, 65);
            this.grdStatus.Margin = new Padding(6, 6, 6, 6);
            this.grdStatus.Name = "grdStatus";
            this.grdStatus.Size = new Size(646, 927);
            this.grdStatus.TabIndex = 1;
            // 
            // lblChoose
            // 
            this.lblChoose.AutoSize = true;
            this.lblChoose.Location = new Point(26, 21);
            this.lblChoose.Margin = new Padding(6, 0, 6, 0);
            this.lblChoose.Name = "lblChoose";
            this.lblChoose.Size = new Size(128, 25);
            this.lblChoose.TabIndex = 2;
            this.lblChoose.Text = "Choose Tse";
            // 
            // lblSecuritySeed
            // 
            this.lblSecuritySeed.AutoSize = true;
            this.lblSecuritySeed.Location = new Point(28, 140);
            this.lblSecuritySeed.Margin = new Padding(6, 0, 6, 0);
            this.lblSecuritySeed.Name = "lblSecuritySeed";
            this.lblSecuritySeed.Size = new Size(143, 25);
            this.lblSecuritySeed.TabIndex = 3;
            this.lblSecuritySeed.Text = "Security seed";
            // 
            // txtSecuritySeed
            // 
            this.txtSecuritySeed.Location = new Point(278, 137);
            this.txtSecuritySeed.Margin = new Padding(6, 6, 6, 6);
            this.txtSecuritySeed.Name = "txtSecuritySeed";
            this.txtSecuritySeed.Size = new Size(766, 31);
            this.txtSecuritySeed.TabIndex = 4;
            this.txtSecuritySeed.Text = "SwissbitSwissbit";
            // 
            // lblAdminPukLabel
            // 
            this.lblAdminPukLabel.AutoSize = true;
            this.lblAdminPukLabel.Location = new Point(32, 206);
            this.lblAdminPukLabel.Margin = new Padding(6, 0, 6, 0);
            this.lblAdminPukLabel.Name = "lblAdminPukLabel";
            this.lblAdminPukLabel.Size = new Size(167, 25);
            this.lblAdminPukLabel.TabIndex = 6;
            this.lblAdminPukLabel.Text = "Initial admin puk";
            // 
            // lblAdminPinLabel
            // 
            this.lblAdminPinLabel.AutoSize = true;
            this.lblAdminPinLabel.Location = new Point(374, 206);
            this.lblAdminPinLabel.Margin = new Padding(6, 0, 6, 0);
            this.lblAdminPinLabel.Name = "lblAdminPinLabel";
            this.lblAdminPinLabel.Size = new Size(161, 25);
            this.lblAdminPinLabel.TabIndex = 7;
            this.lblAdminPinLabel.Text = "Initial admin pin";
            // 
            // lblTimeAdminPinLabel
            // 
            this.lblTimeAdminPinLabel.AutoSize = true;
            this.lblTimeAdminPinLabel.Location = new Point(724, 206);
            this.lblTimeAdminPinLabel.Margin = new Padding(6, 0, 6, 0);
            this.lblTimeAdminPinLabel.Name = "lblTimeAdminPinLabel";
            this.lblTimeAdminPinLabel.Size = new Size(207, 25);
            this.lblTimeAdminPinLabel.TabIndex = 8;
            this.lblTimeAdminPinLabel.Text = "Initial time admin pin";
            // 
            // lblTimeAdminPin
            // 
            this.lblTimeAdminPin.AutoSize = true;
            this.lblTimeAdminPin.Location = new Point(974, 206);
            this.lblTimeAdminPin.Margin = new Padding(6, 0, 6, 0);
            this.lblTimeAdminPin.Name = "lblTimeAdminPin";
            this.lblTimeAdminPin.Size = new Size(33, 25);
            this.lblTimeAdminPin.TabIndex = 11;
            this.lblTimeAdminPin.Text = "---";
            // 
            // lblAdminPin
            // 
            this.lblAdminPin.AutoSize = true;
            this.lblAdminPin.Location = new Point(624, 206);
            this.lblAdminPin.Margin = new Padding(6, 0, 6, 0);
            this.lblAdminPin.Name = "lblAdminPin";
            this.lblAdminPin.Size = new Size(33, 25);
            this.lblAdminPin.TabIndex = 10;
            this.lblAdminPin.Text = "---";
            // 
            // lblAdminPuk
            // 
            this.lblAdminPuk.AutoSize = true;
            this.lblAdminPuk.Location = new Point(282, 206);
            this.lblAdminPuk.Margin = new Padding(6, 0, 6, 0);
            this.lblAdminPuk.Name = "lblAdminPuk";
            this.lblAdminPuk.Size = new Size(33, 25);
            this.lblAdminPuk.TabIndex = 9;
            this.lblAdminPuk.Text = "---";
            // 
            // btnRunSelfTest1
            // 
            this.btnRunSelfTest1.Location = new Point(470, 317);
            this.btnRunSelfTest1.Margin = new Padding(6, 6, 6, 6);
            this.btnRunSelfTest1.Name = "btnRunSelfTest1";
            this.btnRunSelfTest1.Size = new Size(212, 60);
            this.btnRunSelfTest1.TabIndex = 12;
            this.btnRunSelfTest1.Text = "Run self test";
            this.btnRunSelfTest1.UseVisualStyleBackColor = true;
            this.btnRunSelfTest1.Click += new EventHandler(this.btnRunSelfTest1_Click);
            // 
            // btnChangePuk
            // 
            this.btnChangePuk.Location = new Point(118, 412);
            this.btnChangePuk.Margin = new Padding(6, 6, 6, 6);
            this.btnChangePuk.Name = "btnChangePuk";
            this.btnChangePuk.Size = new Size(264, 60);
            this.btnChangePuk.TabIndex = 13;
            this.btnChangePuk.Text = "ChangePuk";
            this.btnChangePuk.UseVisualStyleBackColor = true;
            this.btnChangePuk.Click += new EventHandler(this.btnChangePuk_Click);
            // 
            // btnChangePin
            // 
            this.btnChangePin.Location = new Point(444, 412);
            this.btnChangePin.Margin = new Padding(6, 6, 6, 6);
            this.btnChangePin.Name = "btnChangePin";
            this.btnChangePin.Size = new Size(264, 60);
            this.btnChangePin.TabIndex = 14;
            this.btnChangePin.Text = "Change Admin Pin";
            this.btnChangePin.UseVisualStyleBackColor = true;
            this.btnChangePin.Click += new EventHandler(this.btnChangePin_Click);
            // 
            // btnChangeTimeAdminPin
            // 
            this.btnChangeTimeAdminPin.Location = new Point(768, 412);
            this.btnChangeTimeAdminPin.Margin = new Padding(6, 6, 6, 6);
            this.btnChangeTimeAdminPin.Name = "btnChangeTimeAdminPin";
            this.btnChangeTimeAdminPin.Size = new Size(264, 60);
            this.btnChangeTimeAdminPin.TabIndex = 15;
            this.btnChangeTimeAdminPin.Text = "Change Timeadmin Pin";
            this.btnChangeTimeAdminPin.UseVisualStyleBackColor = true;
            this.btnChangeTimeAdminPin.Click += new EventHandler(this.btnChangeTimeAdminPin_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(26, 85);
            this.label1.Margin = new Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(174, 25);
            this.label1.TabIndex = 16;
            this.label1.Text = "Cash Register ID";
            // 
            // txtCashRegisterId
            // 
            this.txtCashRegisterId.Location = new Point(278, 79);
            this.txtCashRegisterId.Margin = new Padding(6, 6, 6, 6);
            this.txtCashRegisterId.MaxLength = 30;
            this.txtCashRegisterId.Name = "txtCashRegisterId";
            this.txtCashRegisterId.Size = new Size(766, 31);
            this.txtCashRegisterId.TabIndex = 17;
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new Point(402, 502);
            this.btnRegister.Margin = new Padding(6, 6, 6, 6);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new Size(350, 60);
            this.btnRegister.TabIndex = 18;
            this.btnRegister.Text = "Register cash register";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new EventHandler(this.btnRegister_Click);
            // 
            // btnRunSelfTest2
            // 
            this.btnRunSelfTest2.Location = new Point(82, 592);
            this.btnRunSelfTest2.Margin = new Padding(6, 6, 6, 6);
            this.btnRunSelfTest2.Name = "btnRunSelfTest2";
            this.btnRunSelfTest2.Size = new Size(178, 60);
            this.btnRunSelfTest2.TabIndex = 19;
            this.btnRunSelfTest2.Text = "Run self test";
            this.btnRunSelfTest2.UseVisualStyleBackColor = true;
            this.btnRunSelfTest2.Click += new EventHandler(this.btnRunSelfTest2_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(426, 337);
            this.label2.Margin = new Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(30, 25);
            this.label2.TabIndex = 21;
            this.label2.Text = "1.";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(76, 429);
            this.label3.Margin = new Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(30, 25);
            this.label3.TabIndex = 22;
            this.label3.Text = "2.";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(400, 429);
            this.label4.Margin = new Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(30, 25);
            this.label4.TabIndex = 23;
            this.label4.Text = "3.";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(720, 429);
            this.label5.Margin = new Padding(6, 0, 6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(30, 25);
            this.label5.TabIndex = 24;
            this.label5.Text = "4.";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(38, 612);
            this.label6.Margin = new Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(30, 25);
            this.label6.TabIndex = 25;
            this.label6.Text = "6.";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(562, 612);
            this.label7.Margin = new Padding(6, 0, 6, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(30, 25);
            this.label7.TabIndex = 28;
            this.label7.Text = "8.";
            // 
            // btnUpdateTime
            // 
            this.btnUpdateTime.Location = new Point(834, 592);
            this.btnUpdateTime.Margin = new Padding(6, 6, 6, 6);
            this.btnUpdateTime.Name = "btnUpdateTime";
            this.btnUpdateTime.Size = new Size(198, 60);
            this.btnUpdateTime.TabIndex = 27;
            this.btnUpdateTime.Text = "Update time";
            this.btnUpdateTime.UseVisualStyleBackColor = true;
            this.btnUpdateTime.Click += new EventHandler(this.btnUpdateTime_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(284, 612);
            this.label8.Margin = new Padding(6, 0, 6, 0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(30, 25);
            this.label8.TabIndex = 30;
            this.label8.Text = "7.";
            // 
            // btnEnableCtssInterface
            // 
            this.btnEnableCtssInterface.Location = new Point(328, 592);
            this.btnEnableCtssInterface.Margin = new Padding(6, 6, 6, 6);
            this.btnEnableCtssInterface.Name = "btnEnableCtssInterface";
            this.btnEnableCtssInterface.Size = new Size(212, 60);
            this.btnEnableCtssInterface.TabIndex = 29;
            this.btnEnableCtssInterface.Text = "En. Ctss Interface";
            this.btnEnableCtssInterface.UseVisualStyleBackColor = true;
            this.btnEnableCtssInterface.Click += new EventHandler(this.btnEnableCtssInterface_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(350, 517);
            this.label10.Margin = new Padding(6, 0, 6, 0);
            this.label10.Name = "label10";
            this.label10.Size = new Size(30, 25);
            this.label10.TabIndex = 32;
            this.label10.Text = "5.";
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new Size(32, 32);
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.lblStatus });
            this.statusStrip1.Location = new Point(0, 1020);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new Padding(2, 0, 28, 0);
            this.statusStrip1.Size = new Size(1760, 42);
            this.statusStrip1.TabIndex = 33;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(84, 32);
            this.lblStatus.Text = "Ready.";
            // 
            // btnReload
            // 
            this.btnReload.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnReload.Location = new Point(1570, 15);
            this.btnReload.Margin = new Padding(6, 6, 6, 6);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new Size(154, 52);
            this.btnReload.TabIndex = 34;
            this.btnReload.Text = "Reload";
            this.btnReload.UseVisualStyleBackColor = true;
            this.btnReload.Click += new EventHandler(this.btnReload_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new Point(34, 687);
            this.tabControl1.Margin = new Padding(6, 6, 6, 6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(1018, 308);
            this.tabControl1.TabIndex = 36;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnGetRegisterList);
            this.tabPage1.Controls.Add(this.lstRegisteredClients);
            this.tabPage1.Location = new Point(8, 39);
            this.tabPage1.Margin = new Padding(6, 6, 6, 6);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(6, 6, 6, 6);
            this.tabPage1.Size = new Size(1002, 261);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Register list";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnGetRegisterList
            // 
            this.btnGetRegisterList.Location = new Point(792, 25);
            this.btnGetRegisterList.Margin = new Padding(6, 6, 6, 6);
            this.btnGetRegisterList.Name = "btnGetRegisterList";
            this.btnGetRegisterList.Size = new Size(198, 50);
            this.btnGetRegisterList.TabIndex = 28;
            this.btnGetRegisterList.Text = "Get Register List";
            this.btnGetRegisterList.UseVisualStyleBackColor = true;
            this.btnGetRegisterList.Click += new EventHandler(this.btnGetRegisterList_Click);
            // 
            // lstRegisteredClients
            // 
            this.lstRegisteredClients.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.lstRegisteredClients.FormattingEnabled = true;
            this.lstRegisteredClients.ItemHeight = 25;
            this.lstRegisteredClients.Location = new Point(12, 88);
            this.lstRegisteredClients.Margin = new Padding(6, 6, 6, 6);
            this.lstRegisteredClients.Name = "lstRegisteredClients";
            this.lstRegisteredClients.Size = new Size(974, 154);
            this.lstRegisteredClients.TabIndex = 27;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnUpdateFirmware);
            this.tabPage2.Controls.Add(this.btnUnblockTimeAdmin);
            this.tabPage2.Controls.Add(this.btnDeregisterClient);
            this.tabPage2.Controls.Add(this.btnDecommisionTse);
            this.tabPage2.Controls.Add(this.btnUnblockUser);
            this.tabPage2.Controls.Add(this.btnDisableCtssInterface);
            this.tabPage2.Location = new Point(8, 39);
            this.tabPage2.Margin = new Padding(6, 6, 6, 6);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(6, 6, 6, 6);
            this.tabPage2.Size = new Size(1002, 261);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Additional commands";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnUnblockTimeAdmin
            // 
            this.btnUnblockTimeAdmin.Location = new Point(508, 13);
            this.btnUnblockTimeAdmin.Margin = new Padding(6, 6, 6, 6);
            this.btnUnblockTimeAdmin.Name = "btnUnblockTimeAdmin";
            this.btnUnblockTimeAdmin.Size = new Size(236, 60);
            this.btnUnblockTimeAdmin.TabIndex = 40;
            this.btnUnblockTimeAdmin.Text = "Unblock time admin user";
            this.btnUnblockTimeAdmin.UseVisualStyleBackColor = true;
            this.btnUnblockTimeAdmin.Click += new EventHandler(this.btnUnblockTimeAdmin_Click);
            // 
            // btnDeregisterClient
            // 
            this.btnDeregisterClient.Location = new Point(12, 83);
            this.btnDeregisterClient.Margin = new Padding(6, 6, 6, 6);
            this.btnDeregisterClient.Name = "btnDeregisterClient";
            this.btnDeregisterClient.Size = new Size(236, 60);
            this.btnDeregisterClient.TabIndex = 39;
            this.btnDeregisterClient.Text = "Deregister client";
            this.btnDeregisterClient.UseVisualStyleBackColor = true;
            this.btnDeregisterClient.Click += new EventHandler(this.btnDeregisterClient_Click);
            // 
            // btnDecommisionTse
            // 
            this.btnDecommisionTse.Enabled = false;
            this.btnDecommisionTse.Location = new Point(260, 83);
            this.btnDecommisionTse.Margin = new Padding(6, 6, 6, 6);
            this.btnDecommisionTse.Name = "btnDecommisionTse";
            this.btnDecommisionTse.Size = new Size(236, 60);
            this.btnDecommisionTse.TabIndex = 38;
            this.btnDecommisionTse.Text = "Decommision Tse";
            this.btnDecommisionTse.UseVisualStyleBackColor = true;
            // 
            // btnUnblockUser
            // 
            this.btnUnblockUser.Location = new Point(260, 12);
            this.btnUnblockUser.Margin = new Padding(6, 6, 6, 6);
            this.btnUnblockUser.Name = "btnUnblockUser";
            this.btnUnblockUser.Size = new Size(236, 60);
            this.btnUnblockUser.TabIndex = 37;
            this.btnUnblockUser.Text = "Unblock admin user";
            this.btnUnblockUser.UseVisualStyleBackColor = true;
            this.btnUnblockUser.Click += new EventHandler(this.btnUnblockUser_Click);
            // 
            // btnDisableCtssInterface
            // 
            this.btnDisableCtssInterface.Location = new Point(12, 12);
            this.btnDisableCtssInterface.Margin = new Padding(6, 6, 6, 6);
            this.btnDisableCtssInterface.Name = "btnDisableCtssInterface";
            this.btnDisableCtssInterface.Size = new Size(236, 60);
            this.btnDisableCtssInterface.TabIndex = 36;
            this.btnDisableCtssInterface.Text = "Disable Ctss Interface";
            this.btnDisableCtssInterface.UseVisualStyleBackColor = true;
            this.btnDisableCtssInterface.Click += new EventHandler(this.btnDisableCtssInterface_Click);
            // 
            // txtAdminPuk
            // 
            this.txtAdminPuk.Location = new Point(36, 250);
            this.txtAdminPuk.Margin = new Padding(4, 4, 4, 4);
            this.txtAdminPuk.MaxLength = 6;
            this.txtAdminPuk.Name = "txtAdminPuk";
            this.txtAdminPuk.Size = new Size(160, 31);
            this.txtAdminPuk.TabIndex = 37;
            this.txtAdminPuk.Text = "123456";
            // 
            // txtAdminPin
            // 
            this.txtAdminPin.Location = new Point(380, 250);
            this.txtAdminPin.Margin = new Padding(4, 4, 4, 4);
            this.txtAdminPin.MaxLength = 5;
            this.txtAdminPin.Name = "txtAdminPin";
            this.txtAdminPin.Size = new Size(160, 31);
            this.txtAdminPin.TabIndex = 38;
            this.txtAdminPin.Text = "12345";
            // 
            // txtTimeAdminPin
            // 
            this.txtTimeAdminPin.Location = new Point(728, 250);
            this.txtTimeAdminPin.Margin = new Padding(4, 4, 4, 4);
            this.txtTimeAdminPin.MaxLength = 5;
            this.txtTimeAdminPin.Name = "txtTimeAdminPin";
            this.txtTimeAdminPin.Size = new Size(160, 31);
            this.txtTimeAdminPin.TabIndex = 39;
            this.txtTimeAdminPin.Text = "12345";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(790, 612);
            this.label9.Margin = new Padding(6, 0, 6, 0);
            this.label9.Name = "label9";
            this.label9.Size = new Size(30, 25);
            this.label9.TabIndex = 40;
            this.label9.Text = "9.";
            // 
            // btnInitialize
            // 
            this.btnInitialize.Location = new Point(606, 592);
            this.btnInitialize.Margin = new Padding(6, 6, 6, 6);
            this.btnInitialize.Name = "btnInitialize";
            this.btnInitialize.Size = new Size(172, 60);
            this.btnInitialize.TabIndex = 41;
            this.btnInitialize.Text = "Initialize Tse";
            this.btnInitialize.UseVisualStyleBackColor = true;
            this.btnInitialize.Click += new EventHandler(this.btnInitialize_Click);
            // 
            // btnUpdateFirmware
            // 
            this.btnUpdateFirmware.Location = new Point(508, 86);
            this.btnUpdateFirmware.Name = "btnUpdateFirmware";
            this.btnUpdateFirmware.Size = new Size(235, 57);
            this.btnUpdateFirmware.TabIndex = 41;
            this.btnUpdateFirmware.Text = "Update firmware";
            this.btnUpdateFirmware.UseVisualStyleBackColor = true;
            this.btnUpdateFirmware.Click += new EventHandler(this.btnUpdateFirmware_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // SwissbitTestForm
            // 
            this.AutoScaleDimensions = new SizeF(12F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1760, 1062);
            this.Controls.Add(this.btnInitialize);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtTimeAdminPin);
            this.Controls.Add(this.txtAdminPin);
            this.Controls.Add(this.txtAdminPuk);
            this.Controls.Add(this.btnReload);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.btnEnableCtssInterface);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnUpdateTime);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnRunSelfTest2);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.txtCashRegisterId);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnChangeTimeAdminPin);
            this.Controls.Add(this.btnChangePin);
            this.Controls.Add(this.btnChangePuk);
            this.Controls.Add(this.btnRunSelfTest1);
            this.Controls.Add(this.lblTimeAdminPin);
            this.Controls.Add(this.lblAdminPin);
            this.Controls.Add(this.lblAdminPuk);
            this.Controls.Add(this.lblTimeAdminPinLabel);
            this.Controls.Add(this.lblAdminPinLabel);
            this.Controls.Add(this.lblAdminPukLabel);
            this.Controls.Add(this.txtSecuritySeed);
            this.Controls.Add(this.lblSecuritySeed);
            this.Controls.Add(this.lblChoose);
            this.Controls.Add(this.grdStatus);
            this.Controls.Add(this.cmbTse);
            this.Controls.Add(this.tabControl1);
            this.Margin = new Padding(6, 6, 6, 6);
            this.Name = "SwissbitTestForm";
            this.Text = "Swissbit Test";
            this.Load += new EventHandler(this.SwissbitTestForm_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
