using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Brilania.Forms;
using Brilania.Updater.UpdateWebService;
using UpdateServer;
using Xunit;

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
					var info = us.CheckForUpdates("PNGGauntlet", "1.9");
					Assert.Equal("1.10.0", info.LatestVersion);
					Assert.Equal("http://127.0.0.1/dl", info.DownloadUrl);
					Assert.Null(us.CheckForUpdates("PNGGauntlet", "1.10.0"));
				}
			}
			finally
			{
				server.Stop();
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
				restored.Parent = form;
				Assert.Equal(new Rectangle(40, 50, 500, 400), form.Bounds);
			}
		}
	}
}
