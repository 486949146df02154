using System;
using System.Configuration;
using System.Reflection;

using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
	/// <summary>
	/// The program's own product information: names, version and copyright come from the
	/// attributes of this assembly, the addresses, product code and level from the app settings.
	/// </summary>
	internal sealed class ProductInfo : IProductInfo
	{
		private Assembly assembly = typeof(ProductInfo).Assembly;

		public string Company
		{
			get { return GetAttribute<AssemblyCompanyAttribute>().Company; }
		}

		public string Name
		{
			get { return GetAttribute<AssemblyProductAttribute>().Product; }
		}

		public string Title
		{
			get { return GetAttribute<AssemblyTitleAttribute>().Title; }
		}

		public Version Version
		{
			get { return assembly.GetName().Version; }
		}

		/// <summary>
		/// An unknown or missing ProductLevel setting makes Enum.Parse throw.
		/// </summary>
		public ProductLevel Level
		{
			get { return (ProductLevel)Enum.Parse(typeof(ProductLevel), ConfigurationManager.AppSettings.Get("ProductLevel"), true); }
		}

		public string Copyright
		{
			get
			{
				// The build writes this attribute only when a copyright is set.
				AssemblyCopyrightAttribute attribute = GetAttribute<AssemblyCopyrightAttribute>();
				return attribute == null ? string.Empty : attribute.Copyright;
			}
		}

		public string NewsFeedURL
		{
			get { return ConfigurationManager.AppSettings.Get("NewsFeedURL"); }
		}

		public string ProductCode
		{
			get { return ConfigurationManager.AppSettings.Get("ProductCode"); }
		}

		public string WebProductPage
		{
			get { return ConfigurationManager.AppSettings.Get("WebProductPage"); }
		}

		public string DownloadProductPage
		{
			get { return ConfigurationManager.AppSettings.Get("DownloadProductPage"); }
		}

		private T GetAttribute<T>() where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(assembly, typeof(T));
		}
	}
}
