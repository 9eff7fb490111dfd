/*
 * Login dialog that sends the typed username and password to the public API. A key means the key
 * is stored with Program.SetApikey and the dialog closes with OK. A refused or unreachable login
 * leaves the dialog open with a message.
 */
using System;
using System.Windows.Forms;
using Common.DAO;
using EQ.Data;
using log4net;

namespace LorbeRex
{
	public partial class LoginForm : Form
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(LoginForm));

		public LoginForm()
		{
			InitializeComponent();
		}

		private void bOK_Click(object sender, EventArgs e)
		{
			var access = PublicApi.Instance.GetApiAccess(new UserLogin
			{
				Username = tbUsername.Text,
				Password = tbPassword.Text
			});

			// Only an access with a key lets the user in; otherwise the form stays open.
			if (access == null || string.IsNullOrEmpty(access.Header))
			{
				log.InfoFormat("Login as {0} refused", tbUsername.Text);
				lStatus.Text = "Login failed";
				return;
			}

			log.InfoFormat("Logged in as {0}, key valid to {1}", tbUsername.Text, access.ValidTo);
			Program.SetApikey(access);
			// Setting DialogResult closes the modal dialog; Cancel closes it through bCancel's own
			// DialogResult.
			DialogResult = DialogResult.OK;
		}
	}
}
