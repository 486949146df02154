/*
 * Supplies the types the test manifests and tests name: service interfaces tagged with the ids the
 * core looks them up by, plugins that record or fail their siting, and an option set with an
 * attribute default, a custom converter and an option registered in code. The product info is
 * handed to CoreLoader.Initialize. Static fields on the plugins let a test see what the core did
 * to instances it created itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Devart.AppCore.Contracts;

namespace BackEnd.Tests.Core
{
	// Plugins, services and option sets that the test manifests name.

	[ServiceId("CoreTests.Echo")]
	public interface IEchoService { string Echo(string text); }

	/// <summary>
	/// Implemented by no plugin; a test registers it at run time with a factory.
	/// </summary>
	[ServiceId("CoreTests.Clock")]
	public interface IClockService { }

	/// <summary>
	/// Declared by no manifest and never registered, so looking it up fails with this id in the
	/// message.
	/// </summary>
	[ServiceId("CoreTests.Unknown")]
	public interface IUnknownService { }

	public sealed class CoreTestPlugin : IPlugin, IServiceProvider, IDisposable, IEchoService
	{
		/// <summary>
		/// Shared by every instance and every test; the lock is taken both here and where the test
		/// clears it.
		/// </summary>
		public static readonly List<CoreTestPlugin> Sited = new List<CoreTestPlugin>();
		public IServiceProvider Site;
		public bool Disposed;

		public void SetSite(IServiceProvider serviceProvider) { Site = serviceProvider; lock (Sited) Sited.Add(this); }
		/// <summary>
		/// Serves IEchoService as itself and null for any other type.
		/// </summary>
		public object GetService(Type serviceType) { return serviceType == typeof(IEchoService) ? this : null; }
		public string Echo(string text) { return "echo:" + text; }
		public void Dispose() { Disposed = true; }
	}

	public sealed class TestClock : IClockService { }

	public class NullProxy : DispatchProxy
	{
		protected override object Invoke(MethodInfo targetMethod, object[] args) { return null; }
	}

	public sealed class DisabledTestPlugin : IPlugin
	{
		/// <summary>
		/// Counts SetSite calls; stays 0 while the plugin is disabled by default.
		/// </summary>
		public static int Sites;
		public void SetSite(IServiceProvider serviceProvider) { Sites++; }
	}

	public sealed class FailingSiteTestPlugin : IPlugin
	{
		/// <summary>
		/// Always throws, so loading this plugin fails at the siting step.
		/// </summary>
		public void SetSite(IServiceProvider serviceProvider) { throw new InvalidOperationException("no site"); }
	}

	public sealed class CoreTestOptions : OptionSet
	{
		[Option("Count", 1)]
		public int Count;

		/// <summary>
		/// Default 255, which HexConverter formats as FF.
		/// </summary>
		[Option("Hex", 255, TypeConverter = typeof(HexConverter))]
		public int Hex;

		public CoreTestOptions()
		{
			// Registered in code instead of by attribute, with InvariantCulture as the default.
			RegisterOption("Culture", typeof(CultureInfo), CultureInfo.InvariantCulture, null);
		}
	}

	public sealed class HexConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) { return destinationType == typeof(string); }
		/// <summary>
		/// Uppercase hex without a prefix: 255 gives FF.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) { return ((int)value).ToString("X"); }
	}

	public sealed class TestProductInfo : IProductInfo
	{
		public string Company { get { return "TestCo"; } }
		public string Name { get { return "TestProduct"; } }
		public string Title { get { return "Test Product"; } }
		public Version Version { get { return new Version(1, 2, 3); } }
		public ProductLevel Level { get { return ProductLevel.Beta; } }
		public string Copyright { get { return null; } }
		public string NewsFeedURL { get { return null; } }
		public string ProductCode { get { return "TP"; } }
		public string WebProductPage { get { return null; } }
		public string DownloadProductPage { get { return null; } }
	}
}
