/*
 * Drives the password dialogs of PasswordManager and DSPasswordManager through
 * IPasswordManagement. Each call runs inside a Modal scope whose handlers fill named text boxes
 * and press OK or Cancel, or act on the form directly. Each test checks the returned value, the
 * ref or out result, and the messages the scope recorded. Expected message texts are read by
 * resource key, so a test follows the resource table rather than literal strings. Every test
 * builds fresh managers, so no state carries from one case to the next.
 */
using System.Linq;
using System.Resources;
using System.Windows.Forms;

using EvteDor;
using Xunit;

namespace Tests
{
    /// <summary>
    /// EvteDor's jobs through PasswordManager and DSPasswordManager, as a device driver calls them.
    /// </summary>
    public class PasswordTests
    {
        /// <summary>
        /// Reads texts from the assembly that defines PasswordManager, under the base name its
        /// resources use, so a key such as "Password_Incorrect_password" gives the same text the
        /// dialogs show.
        /// </summary>
        private static readonly ResourceManager Texts = new ResourceManager("EvteDor.Properties.Resources", typeof(PasswordManager).Assembly);

        /// <summary>
        /// Lets one theory run both variants through the shared interface; the cast gives the
        /// conditional expression a common type.
        /// </summary>
        private static IPasswordManagement Manager(bool ds)
        {
            return ds ? (IPasswordManagement)new DSPasswordManager() : new PasswordManager();
        }

        [Fact]
        public void CreatePassword_GivesTheConfirmedPassword_OrFalseOnCancel()
        {
            string password = null;
            using (new Modal(Modal.Ok("txtPassword", "12", "txtConfirmPass", "12")))
            {
                Assert.True(new PasswordManager().CreatePassword(ref password));
            }
            // A confirmed entry is written back through the ref argument only when the call
            // returns true.
            Assert.Equal("12", password);
            // The long variant allows a single digit.
            using (new Modal(Modal.Ok("txtPassword", "9", "txtConfirmPass", "9")))
            {
                Assert.True(new DSPasswordManager().CreatePassword(ref password));
            }
            Assert.Equal("9", password);
            using (new Modal(Modal.Cancel))
            {
                Assert.False(new PasswordManager().CreatePassword(ref password));
            }
            // Cancel returns false and leaves the ref argument untouched, so the "9" from the
            // previous call survives.
            Assert.Equal("9", password);
        }

        [Fact]
        public void ChangePassword_GivesTheNewPassword_WhenTheOldOneMatchesWithoutTrailingZeros()
        {
            string changed = null;
            using (new Modal(Modal.Ok("txtOldPassword", "1234", "txtPassword", "56", "txtConfirmPass", "56")))
            {
                // The stored "123400" matches the typed "1234" once its trailing zeros are
                // dropped, so the change goes through to "56".
                Assert.True(new PasswordManager().ChangePassword("123400", ref changed));
            }
            Assert.Equal("56", changed);
        }

        [Theory]
        [InlineData("12", DownloadStatus.Continue, 0)]
        [InlineData("1200", DownloadStatus.IncorrectPassword, 1)]
        [InlineData(null, DownloadStatus.CancelbyUser, 0)]
        public void ValidatePassword_ReturnsTheDownloadStatus(string entry, DownloadStatus expected, int messages)
        {
            // A null row value stands for pressing Cancel; otherwise only txtPassword is filled
            // before OK.
            using (Modal modal = new Modal(entry == null ? Modal.Cancel : Modal.Ok("txtPassword", entry)))
            {
                // ValidatePassword returns the status as an int, hence the cast. Against the
                // stored "1200", the entry "12" continues, while the literal "1200" is refused
                // with one message.
                Assert.Equal((int)expected, new PasswordManager().ValidatePassword("1200"));
                Assert.Equal(messages, modal.Messages.Count);
            }
        }

        [Fact]
        public void RemovePassword_IsTrueOnlyForTheRightPassword()
        {
            using (new Modal(Modal.Ok("txtPassword", "55")))
            {
                Assert.Equal(true, new DSPasswordManager().RemovePassword("55"));
            }
            using (Modal modal = new Modal(Modal.Ok("txtPassword", "5")))
            {
                Assert.Equal(false, new PasswordManager().RemovePassword("55"));
                // A wrong entry produces exactly one message, the incorrect-password text.
                Assert.Equal(new[] { Texts.GetString("Password_Incorrect_password") }, modal.Messages);
            }
        }

        [Fact]
        public void DevicePassword_GivesTheTypedText_OrNullForTheLongVariant()
        {
            using (new Modal(form =>
            {
                // The dialog here has a single text box; the handler fills it and clicks the
                // form's accept button itself instead of naming boxes.
                form.Controls.OfType<TextBox>().Single().Text = "4321";
                ((Button)form.AcceptButton).PerformClick();
            }))
            {
                Assert.Equal("4321", new PasswordManager().DevicePassword());
            }
            // The long variant returns null, and it is called outside any Modal scope.
            Assert.Null(new DSPasswordManager().DevicePassword());
        }

        /// <summary>
        /// A refused entry shows one message, in the order of the checks, and leaves every box
        /// empty; OK stays disabled while a box is empty, so nothing else is checked.
        /// </summary>
        [Theory]
        [InlineData(false, false, "Password_Incorrect_password", "txtOldPassword", "9", "txtPassword", "1234", "txtConfirmPass", "56")]
        [InlineData(false, false, "Message_Password_Same", "txtOldPassword", "1234", "txtPassword", "1234", "txtConfirmPass", "56")]
        [InlineData(false, false, "ChangePassword_Password_Do_Not_Match", "txtOldPassword", "1234", "txtPassword", "5", "txtConfirmPass", "6")]
        [InlineData(false, false, "Password_Invalid_Length", "txtOldPassword", "1234", "txtPassword", "5", "txtConfirmPass", "5")]
        [InlineData(false, true, "DS_Password_Invalid_Length", "txtOldPassword", "1234", "txtPassword", "12345678912", "txtConfirmPass", "12345678912")]
        [InlineData(false, false, "ChangePassword_Invalid_Password", "txtPassword", "17")]
        [InlineData(false, true, "DS_ChangePassword_Invalid_Password", "txtPassword", "10")]
        [InlineData(true, false, "ChangePassword_Password_Do_Not_Match", "txtPassword", "1", "txtConfirmPass", "12")]
        [InlineData(true, false, "Password_Invalid_Length", "txtPassword", "1", "txtConfirmPass", "1")]
        [InlineData(true, true, "DS_Password_Invalid_Length", "txtPassword", "12345678912", "txtConfirmPass", "12345678912")]
        [InlineData(true, false, "ChangePassword_Invalid_Password", "txtPassword", "17")]
        [InlineData(true, true, "DS_ChangePassword_Invalid_Password", "txtPassword", "10")]
        public void Dialogs_RefuseABadEntry_AndClearIt(bool create, bool ds, string message, params string[] boxAndText)
        {
            // Rows without txtOldPassword are create cases. "17" and "10" fill only txtPassword,
            // because OK stays disabled while another box is empty. Eleven digits are too long for
            // the long variant, and "5" or "1" too short for the short one.
            IPasswordManagement manager = Manager(ds);
            string password = null;
            string left = null;
            // The first handler enters the row's texts and presses OK. The second records every
            // box's text and cancels, which makes the call return false.
            using (Modal modal = new Modal(Modal.Ok(boxAndText), form =>
            {
                left = string.Concat(form.Controls.OfType<TextBox>().Select(box => box.Text));
                Modal.Cancel(form);
            }))
            {
                // ChangePassword gets "1234" as the stored password, so an old entry of "9" fails
                // the first check while "1234" passes on to the later ones.
                Assert.False(create ? manager.CreatePassword(ref password) : manager.ChangePassword("1234", ref password));
                Assert.Equal(new[] { Texts.GetString(message) }, modal.Messages);
            }
            // Concatenating all box texts gives "" only if every box was cleared.
            Assert.Equal("", left);
        }
    }
}
