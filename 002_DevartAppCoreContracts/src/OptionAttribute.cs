using System;
using System.ComponentModel;

namespace Devart.AppCore.Contracts
{
	/// <summary>
	/// Identifies a field or property that should handled by option handler engine.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public sealed class OptionAttribute : Attribute
	{
		/// <summary>
		/// Option ID used in saving. This is an unicode string.
		/// </summary>
		public string OptionID;

		/// <summary>
		/// Default value of the option.
		/// </summary>
		public object DefaultValue;

		/// <summary>
		/// Type converter that is used to project this option to string value.
		/// </summary>
		public Type TypeConverter;

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionAttribute"/> class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public OptionAttribute()
		{
		} //ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionAttribute"/> class.
		/// </summary>
		/// <param name="ID">Option ID used in saving. This is an unicode string.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public OptionAttribute(string ID)
			: this(ID, null, null)
		{
		} //ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionAttribute"/> class.
		/// </summary>
		/// <param name="ID">Option ID used in saving. This is an unicode string.</param>
		/// <param name="defaultValue">Default value of the option.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public OptionAttribute(string ID, object defaultValue)
			: this(ID, defaultValue, null)
		{
		} //ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionAttribute"/> class.
		/// </summary>
		/// <param name="ID">Option ID used in saving. This is an unicode string.</param>
		/// <param name="defaultValue">Default value of the option.</param>
		/// <param name="typeConverter">Type converter that is used to project this option to string value.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public OptionAttribute(string ID, object defaultValue, Type typeConverter)
		{
			// No validation is done, so OptionID may be null; the default constructor leaves all
			// three fields null until they are set as named arguments.
			OptionID = ID;
			DefaultValue = defaultValue;
			// When null, no converter is given for the option, and how the value is turned into a
			// string is left to whatever code reads the attribute.
			TypeConverter = typeConverter;
		}
	} //OptionAttribute
} //Devart.AppCore.Contracts
