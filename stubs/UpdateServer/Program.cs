// STAND-IN: the update web service is not to be had here. This small server answers the SOAP 1.1
// operation that Brilania.Updater's UpdateService declares (CheckForUpdates, namespace
// http://updates.example/, document/literal, wrapped), from a text file of products.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace UpdateServer
{
	public class SoapServer
	{
		static readonly XNamespace Ns = "http://updates.example/";
		readonly HttpListener listener = new HttpListener();
		// product name -> (latest version, download URL)
		readonly Dictionary<string, string[]> products = new Dictionary<string, string[]>();

		/// <summary>
		/// Each line of the products file is "name|latest version|download URL"; # starts a comment.
		/// </summary>
		public SoapServer(int port, string productsFile)
		{
			foreach (var line in File.ReadAllLines(productsFile))
			{
				var parts = line.Split('|');
				if (parts.Length == 3 && !line.StartsWith("#"))
					products[parts[0].Trim()] = new[] { parts[1].Trim(), parts[2].Trim() };
			}
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(context); }
				catch (Exception e) { Console.Error.WriteLine(e); context.Response.Abort(); }
			}
		}

		void Answer(HttpListenerContext context)
		{
			var body = XDocument.Load(context.Request.InputStream).Descendants(Ns + "CheckForUpdates").Single();
			var result = Find((string)body.Element(Ns + "productName"), (string)body.Element(Ns + "versionString"));
			var xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
				+ "<CheckForUpdatesResponse xmlns=\"http://updates.example/\">"
				+ (result == null ? "" : "<CheckForUpdatesResult><LatestVersion>" + SecurityElement.Escape(result[0])
					+ "</LatestVersion><DownloadUrl>" + SecurityElement.Escape(result[1]) + "</DownloadUrl></CheckForUpdatesResult>")
				+ "</CheckForUpdatesResponse></soap:Body></soap:Envelope>";
			var bytes = Encoding.UTF8.GetBytes(xml);
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>
		/// The latest version and URL when the product is known and the asked version is older; else null.
		/// </summary>
		string[] Find(string productName, string versionString)
		{
			string[] product;
			Version asked, latest;
			if (productName == null || !products.TryGetValue(productName, out product)
				|| !Version.TryParse(versionString, out asked) || !Version.TryParse(product[0], out latest))
				return null;
			return asked < latest ? product : null;
		}

		static void Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: UpdateServer.exe PORT PRODUCTS_FILE");
				Environment.Exit(2);
			}
			var server = new SoapServer(int.Parse(args[0]), args[1]);
			server.Start();
			Console.WriteLine("Update service stand-in on http://127.0.0.1:{0}/UpdaterService.asmx", args[0]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
