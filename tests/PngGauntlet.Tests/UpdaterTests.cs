/*
 * Tests an update service client against a local SOAP server, the updater's check started from a
 * thread other than the owner form's, and an XML round trip of window bounds. Each server test
 * writes a temporary product list of pipe-separated name, version and URL, starts a SoapServer on
 * a fixed loopback port and stops it in finally. The threaded test runs its owner form on a
 * separate message-loop thread and reaches forms only through Invoke.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Brilania.Forms;
using Brilania.Updater;
using Brilania.Updater.UpdateWebService;
using UpdateServer;
using Xunit;

// The tests share Application.OpenForms and the settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PngGauntlet.Tests
{
	public class UpdaterTests
	{
		[Fact]
		public void UpdateServiceReportsOnlyANewerVersion()
		{
			var products = Path.GetTempFileName();
			File.WriteAllText(products, "PNGGauntlet|1.10.0|http://127.0.0.1/dl\n");
			var server = new SoapServer(18765, products);
			server.Start();
			try
			{
				using (var us = new UpdateService { Url = "http://127.0.0.1:18765/UpdaterService.asmx" })
				{
					// "1.9" is older than "1.10.0" only when versions compare part by part, since
					// 10 > 9; a plain string comparison would rank "1.9" as newer.
					var info = us.CheckForUpdates("PNGGauntlet", "1.9");
					Assert.Equal("1.10.0", info.LatestVersion);
					Assert.Equal("http://127.0.0.1/dl", info.DownloadUrl);
					// An equal version is not newer, so no update info comes back.
					Assert.Null(us.CheckForUpdates("PNGGauntlet", "1.10.0"));
				}
			}
			finally
			{
				server.Stop();
			}
		}

		static Form WaitForForm(Form owner, string typeName)
		{
			// Tries 100 times with a 100 ms sleep after each miss, so a form gets about ten
			// seconds to appear.
			for (int i = 0; i < 100; i++, Thread.Sleep(100))
			{
				// OpenForms is read on the owner's thread through Invoke.
				var form = (Form)owner.Invoke(new Func<Form>(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName)));
				if (form != null)
					return form;
			}
			throw new TimeoutException(typeName + " was not shown");
		}

		static void Click(Form form, string caption)
		{
			// Single throws if no button, or more than one, has this caption.
			form.Invoke(new Action(() => form.Controls.OfType<Button>().Single(b => b.Text == caption).PerformClick()));
		}

		/// <summary>
		/// Help's check, started off the owner's thread: a cancelled check against a silent server,
		/// then a check that finds an update, answered by a caller that takes no choice.
		/// </summary>
		[Fact]
		public void CheckFromAnotherThreadRunsOnTheOwnersThread()
		{
			// This listener never reads or answers, so the first check stays pending until Cancel
			// is clicked.
			var silent = new TcpListener(System.Net.IPAddress.Loopback, 18767);
			silent.Start();
			var products = Path.GetTempFileName();
			File.WriteAllText(products, "PNGGauntlet|9.0.0|http://127.0.0.1/dl\n");
			var server = new SoapServer(18766, products);
			server.Start();
			Form owner = null;
			var ready = new ManualResetEventSlim();
			var ui = new Thread(() => { owner = new Form(); owner.Load += (s, e) => ready.Set(); Application.Run(owner); });
			ui.Start();
			// Waiting for Load makes sure owner is assigned and its handle exists before Invoke is
			// called on it.
			ready.Wait();
			try
			{
				var updater = new UpdaterUtility();
				Environment.SetEnvironmentVariable("BRILANIA_UPDATE_URL", "http://127.0.0.1:18767/UpdaterService.asmx");
				Assert.True(updater.CheckForUpdates("PNGGauntlet", "1.0.0", owner, true));
				Click(WaitForForm(owner, "UpdateProgressForm"), "Cancel");
				Thread.Sleep(500);

				Environment.SetEnvironmentVariable("BRILANIA_UPDATE_URL", "http://127.0.0.1:18766/UpdaterService.asmx");
				Assert.True(updater.CheckForUpdates("PNGGauntlet", "1.0.0", owner, true));
				var updateForm = WaitForForm(owner, "UpdateAvailableForm");
				// InvokeRequired is false when asked on the owner's thread, so the form was
				// created on that thread.
				Assert.False((bool)owner.Invoke(new Func<bool>(() => updateForm.InvokeRequired)));
				Click(updateForm, "Not Now");
				Assert.True(updateForm.IsDisposed);
			}
			finally
			{
				// Clearing the variable keeps the test URL from reaching later tests.
				Environment.SetEnvironmentVariable("BRILANIA_UPDATE_URL", null);
				owner.Invoke(new Action(owner.Close));
				server.Stop();
				silent.Stop();
			}
		}

		[Fact]
		public void WindowBoundsSurviveAnXmlRoundTrip()
		{
			var serializer = new XmlSerializer(typeof(WindowStateManager));
			var writer = new StringWriter();
			using (var form = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(40, 50, 500, 400) })
			{
				serializer.Serialize(writer, new WindowStateManager { Parent = form });
			}
			var restored = (WindowStateManager)serializer.Deserialize(new StringReader(writer.ToString()));
			using (var form = new Form())
			{
				// Setting Parent after deserializing is what applies the stored bounds to the new
				// form.
				restored.Parent = form;
				Assert.Equal(new Rectangle(40, 50, 500, 400), form.Bounds);
			}
		}
	}
}
