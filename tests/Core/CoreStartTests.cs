/*
 * Runs full starts and stops of the core against manifests written into the program's base folder,
 * with settings kept under a settings folder of its own in local application data for each test
 * instance. Each test writes the manifests it needs and calls Start to build Core and UICore and
 * run CoreLoader. It then checks plugins, services, options or strings, and Stop unloads the core.
 * Several tests start twice, to show that what the first run wrote (the plugin cache or saved
 * options) is read back by the second. Dispose removes the written manifests and the settings
 * folder after each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using Devart.AppCore;
using Devart.AppCore.Contracts;
using Devart.AppCore.Plugins;
using Devart.Foundation;
using Xunit;

namespace BackEnd.Tests.Core
{
	using Core = Devart.AppCore.Contracts.Core;

	/// <summary>
	/// Starts the core as the program does: Core and UICore, CoreLoader.Initialize and Load over
	/// .plugin manifests in the base folder, CoreUnloader.Unload. All starts sit in this one class,
	/// in one collection with the explorer manifest test,
	/// so that xunit runs them one after another while the manifests lie in the base folder.
	/// </summary>
	[Collection("Core starts")]
	public sealed class CoreStartTests : IDisposable
	{
		/// <summary>
		/// A fresh folder name for each test instance, so user and shared settings and
		/// plugins.cache start empty and never clash with another test's files.
		/// </summary>
		private readonly string settings = "BackEnd.Tests.Core-" + Guid.NewGuid().ToString("N");
		/// <summary>
		/// Paths of manifests written so far; Dispose deletes them, and the first test deletes and
		/// clears them itself so that its second start must rely on the cache.
		/// </summary>
		private readonly List<string> manifests = new List<string>();
		/// <summary>
		/// Set by Start so a test can compare what UICore hands out with what Core's service
		/// manager serves.
		/// </summary>
		private UICore ui;

		/// <summary>
		/// Resolves a path inside this instance's settings folder; an empty relative path gives the
		/// folder itself, which Dispose deletes.
		/// </summary>
		private string LocalData(string relative)
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), settings, relative);
		}

		/// <summary>
		/// Writes &lt;pluginId&gt;.plugin with one node at plugins/&lt;pluginId&gt; whose Source
		/// names a test type in this assembly; behavior is spliced in as raw attributes and nodes
		/// as raw sibling XML, so both must be well-formed fragments.
		/// </summary>
		private void WriteManifest(string pluginId, string className, string behavior, string nodes)
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pluginId + ".plugin");
			File.WriteAllText(path, string.Format(
				"<Plugin xmlns=\"{0}\"><Node path=\"plugins/{1}\"><Source ClassName=\"BackEnd.Tests.Core.{2}\" Assembly=\"BackEnd.Tests\"><Note/></Source><Behavior {3}/></Node>{4}</Plugin>",
				DataTree.XmlNamespace, pluginId, className, behavior, nodes));
			// Recorded as soon as the file exists, so Dispose removes it even when the test fails
			// later.
			manifests.Add(path);
		}

		/// <summary>
		/// Four plugins cover the load paths: Main loads at startup and declares the Echo service
		/// and three option sets. Disabled asks to load at startup but is disabled by default.
		/// Missing names a class that does not exist, and FailingSite names a plugin whose SetSite
		/// throws; both load only on demand.
		/// </summary>
		private void WriteManifests()
		{
			WriteManifest("CoreTests.Main", "CoreTestPlugin", "LoadAtStartup=\"true\"",
				"<Node path=\"Services\"><Service id=\"CoreTests.Echo\"/></Node>" +
				"<Node path=\"options\"><Set id=\"CoreTests.Options\" ClassName=\"BackEnd.Tests.Core.CoreTestOptions\" flags=\"DedicatedStorage\"/>" +
				"<Set id=\"CoreTests.Shared\" ClassName=\"BackEnd.Tests.Core.CoreTestOptions\" flags=\"Shared\"/>" +
				"<Set id=\"CoreTests.Foreign\" ClassName=\"BackEnd.Tests.Core.CoreTestOptions\" flags=\"DedicatedStorage\"/></Node>");
			WriteManifest("CoreTests.Disabled", "DisabledTestPlugin", "LoadAtStartup=\"true\" DefaultDisabled=\"true\"", "");
			WriteManifest("CoreTests.Missing", "NoSuchPlugin", "LoadAtStartup=\"false\"", "");
			WriteManifest("CoreTests.FailingSite", "FailingSiteTestPlugin", "LoadAtStartup=\"false\"", "");
		}

		/// <summary>
		/// Same sequence as the program: Core, UICore around it, CoreLoader.Initialize with test
		/// product info and the user and shared folders, then Load. The user folder is where
		/// plugins.cache and Options files are checked later.
		/// </summary>
		private Core Start()
		{
			Core core = new Core();
			ui = new UICore(core);
			CoreLoader loader = new CoreLoader(ui);
			loader.Initialize(new CoreInitParams
			{
				ApplicationInfo = new TestProductInfo(),
				UserSettingsFolderName = Path.Combine(settings, "user"),
				SharedSettingsFolderName = Path.Combine(settings, "shared")
			});
			loader.Load(new CoreLoadParams());
			return core;
		}

		/// <summary>
		/// After this, Plugins, Services and Tree are null, so a stopped core is not reused; a
		/// second run calls Start again.
		/// </summary>
		private static void Stop(Core core)
		{
			new CoreUnloader().Unload(core, new CoreUnloadParams());
		}

		/// <summary>
		/// Runs after each test: deletes any manifests still listed, then the whole settings folder
		/// recursively.
		/// </summary>
		public void Dispose()
		{
			foreach (string path in manifests)
				File.Delete(path);
			string folder = LocalData(string.Empty);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}

		/// <summary>
		/// The first start builds the tree from manifests, writes plugins.cache, loads only enabled
		/// startup plugins and reports on-demand failures with their reasons; the second start has
		/// no manifests and gets owners, services and option defaults from the cache.
		/// </summary>
		[Fact]
		public void Load_BuildsAndCachesTree_LoadsStartupPlugins_SecondStartReadsCacheWithOwners()
		{
			WriteManifests();
			// Static counters outlive each Core and each test, so they are reset before starting;
			// the lock matches the one in CoreTestPlugin.SetSite.
			lock (CoreTestPlugin.Sited) CoreTestPlugin.Sited.Clear();
			DisabledTestPlugin.Sites = 0;

			Core core = Start();

			// The log goes to the program's folder.
			Tracer tracer = (Tracer)core.Tracer;
			// Error level is switched on just long enough to write one entry, then turned off so
			// the rest of the run stays out of the log.
			tracer.TraceLevel = TraceLevel.Error;
			tracer.Error("start");
			tracer.TraceLevel = TraceLevel.Off;
			// GetDirectoryName returns no trailing separator, so the base directory is trimmed
			// before comparing.
			Assert.Equal(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar), Path.GetDirectoryName(tracer.FilePath));

			Assert.True(File.Exists(LocalData("user/plugins.cache")));
			Assert.True(core.Plugins.IsPluginLoaded("CoreTests.Main"));
			// Exactly one instance was sited, so Main was created and given a site once.
			CoreTestPlugin plugin = Assert.Single(CoreTestPlugin.Sited);
			Assert.NotNull(plugin.Site);
			Assert.False(core.Plugins.IsPluginLoaded("CoreTests.Disabled"));
			Assert.Equal(0, DisabledTestPlugin.Sites);

			List<PluginLoadFailReason> reasons = new List<PluginLoadFailReason>();
			// Subscribed after start, so it records only the two on-demand failures below, in
			// order.
			core.Plugins.PluginLoadFailed += delegate(string id, PluginLoadFailReason reason, Exception error) { reasons.Add(reason); };
			// LoadPlugin both raises PluginLoadFailed and throws: a missing class gives
			// TypeLoadException with TypeNotFound, and a throwing SetSite gives the plugin's own
			// InvalidOperationException with SetSiteFailed.
			Assert.Throws<TypeLoadException>(() => core.Plugins.LoadPlugin("CoreTests.Missing"));
			Assert.Throws<InvalidOperationException>(() => core.Plugins.LoadPlugin("CoreTests.FailingSite"));
			Assert.False(core.Plugins.IsPluginLoaded("CoreTests.FailingSite"));
			Assert.Equal(new[] { PluginLoadFailReason.TypeNotFound, PluginLoadFailReason.SetSiteFailed }, reasons);

			Stop(core);
			// Unload disposed the loaded plugin, which CoreTestPlugin records in Disposed.
			Assert.True(plugin.Disposed);
			Assert.Null(core.Plugins);
			Assert.Null(core.Services);
			Assert.Null(core.Tree);

			// The second start has no manifests left: everything comes from plugins.cache.
			foreach (string path in manifests)
				File.Delete(path);
			manifests.Clear();
			core = Start();
			try
			{
				Assert.True(core.Plugins.IsPluginLoaded("CoreTests.Main"));
				// The first item under Services is Main's Echo declaration; through the cache it
				// keeps its owning plugin id and only its id value.
				IDataItem service = core.Tree.GetNode(null, "Services").Items[0];
				Assert.Equal("CoreTests.Main", service.Owner);
				Assert.Equal(new[] { "id" }, service.ValueNames);
				Assert.Equal("echo:x", core.Services.GetService<IEchoService>().Echo("x"));
				// Count reads 1, the default from the Option attribute, since nothing was saved on
				// the first run.
				Assert.Equal(1, core.Options.GetValue<int>("CoreTests.Options", "Count"));
			}
			finally
			{
				Stop(core);
			}
		}
		/// <summary>
		/// A service declared in a manifest is served by its owning plugin, one registered at run
		/// time comes from its factory once and is reused, and an id nobody declared or registered
		/// fails.
		/// </summary>
		[Fact]
		public void Services_DeclaredOneServedByOwner_RegisteredOneByDelegate_UnknownOneFails()
		{
			WriteManifests();
			Core core = Start();
			try
			{
				// CoreTestPlugin's GetService returns itself for IEchoService, so the service is
				// the plugin instance.
				Assert.IsType<CoreTestPlugin>(core.Services.GetService<IEchoService>());

				int created = 0;
				// The factory counts its calls; two lookups giving the same object after one call
				// show the first result is kept.
				core.Services.RegisterService<IClockService>(delegate(string id) { created++; return new TestClock(); });
				IClockService clock = core.Services.GetService<IClockService>();
				Assert.Same(clock, core.Services.GetService<IClockService>());
				Assert.Equal(1, created);

				// UICore hands out a service that Core's manager serves, asked for by type first.
				core.Services.RegisterService<IDocumentManager>(delegate(string id) { return DispatchProxy.Create<IDocumentManager, NullProxy>(); });
				// The proxy registered here returns null from every call, which is enough to
				// compare identity between UICore and the service manager.
				Assert.Same(core.Services.GetService<IDocumentManager>(), ui.GetService(typeof(IDocumentManager)));

				Assert.False(core.Services.IsServiceRegistered<IUnknownService>());
				// The message carries the id from IUnknownService's ServiceId attribute.
				ArgumentException error = Assert.Throws<ArgumentException>(() => core.Services.GetService<IUnknownService>());
				Assert.Contains("'CoreTests.Unknown' is not registered", error.Message);
			}
			finally
			{
				Stop(core);
			}
		}

		/// <summary>
		/// Defaults come from the set's attributes, values format through their own converters,
		/// equal values raise no change, saved values reach the next start, a Shared set is not
		/// written on change and a malformed file fails on every access.
		/// </summary>
		[Fact]
		public void Options_ManifestSetIsReadChangedSavedAndReadBackOnNextStart()
		{
			WriteManifests();
			Core core = Start();
			IOptionManager options = core.Options;
			// 1 is the default from the Option attribute on CoreTestOptions.Count.
			Assert.Equal(1, options.GetValue<int>("CoreTests.Options", "Count"));
			options.SetValue("CoreTests.Options", "Count", 5);
			int defaultCount;
			// The default stays 1 after the value was set to 5.
			Assert.True(options.TryGetDefaultValue("CoreTests.Options", "Count", out defaultCount));
			Assert.Equal(1, defaultCount);
			// Each option converts through its own converter, though both hold an int.
			Assert.Equal("5", options.GetValue<string>("CoreTests.Options", "Count"));
			// Hex holds its default 255, and HexConverter formats it as FF; Count has no converter
			// attribute and gives 5.
			Assert.Equal("FF", options.GetValue<string>("CoreTests.Options", "Hex"));

			// An equal culture in another instance is no change.
			int changes = 0;
			// Counts every OptionChanged raised from here on; the two equal cultures below must
			// add only one.
			options.OptionChanged += delegate(string setID, string optionID) { changes++; };
			options.SetValue("CoreTests.Options", "Culture", new CultureInfo("de-DE"));
			options.SetValue("CoreTests.Options", "Culture", new CultureInfo("de-DE"));
			Assert.Equal(1, changes);
			// Saved explicitly, so the next start reads Count 5 and Culture de-DE back.
			options.SaveOptions("CoreTests.Options");

			// A Shared set is not volatile: a change is not written at once.
			options.SetValue("CoreTests.Shared", "Count", 2);
			Assert.False(File.Exists(LocalData("shared/Options.xml")));

			// A foreign element in an options file is not read as a set.
			File.WriteAllText(LocalData("user/Options.CoreTests.Foreign.xml"),
				"<Options xmlns=\"http://schemas.example/appcore/2010/options\"><Foo id=\"CoreTests.Foreign\"><Option id=\"Count\">7</Option></Foo></Options>");
			// The dedicated file for a set is Options.<set id>.xml in the user folder, written
			// here before the set is first read.
			Assert.Throws<XmlException>(() => options.GetValue<int>("CoreTests.Foreign", "Count"));
			// The failed load leaves no half-built set behind: the next access loads it again.
			Assert.Throws<XmlException>(() => options.GetValue<int>("CoreTests.Foreign", "Count"));
			Stop(core);

			// A new start reads the saved values: Count 5 instead of the default 1, and the
			// culture by its name.
			core = Start();
			try
			{
				Assert.Equal(5, core.Options.GetValue<int>("CoreTests.Options", "Count"));
				Assert.Equal("de-DE", core.Options.GetValue<CultureInfo>("CoreTests.Options", "Culture").Name);
			}
			finally
			{
				Stop(core);
			}
		}

		/// <summary>
		/// Strings are looked up as &lt;set id&gt;.&lt;name&gt; once a set id has been mapped to a
		/// resource base name in the UI assembly.
		/// </summary>
		[Fact]
		public void StringResources_StandardCommandsResolveFromAppCoreUI()
		{
			Core core = Start();
			try
			{
				core.SR.AddResourceSet("StandardCommands", "Devart.AppCore.UI", "Devart.Strings.StandardCommands");
				Assert.Equal("Open...", core.SR.GetString("StandardCommands.Open_Text"));
				// Save_TextFormat holds a {0} placeholder, filled here with the file name.
				Assert.Equal("Save a.sql", string.Format(core.SR.GetString("StandardCommands.Save_TextFormat"), "a.sql"));
				// A path without a set id is returned as it is.
				Assert.Equal(".Open_Text", core.SR.GetString(".Open_Text"));
			}
			finally
			{
				Stop(core);
			}
		}
	}
}
