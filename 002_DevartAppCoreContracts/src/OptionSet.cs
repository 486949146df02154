using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Devart.AppCore.Contracts {

	/// <summary>
	/// Provides a set of options with arbitrary values.
	/// </summary>
	/// <remarks>
	/// <para>A value of any option can be obtained by the methods <see cref="GetValue{T}"/> or <see cref="TryGetValue{T}"/> . For example, you can get the value of the option 'A' as a <see cref="String"/> object using the following method call:
	/// <code>
	///   String value = optionSet.GetValue&lt;String&gt;("A");
	/// </code>
	/// which returns a string representation of the option's value.</para>
	/// <para>
	/// You can set the value of an option via the method <see cref="SetValue"/> or reset the values of all options to their defaults by the method <see cref="ResetToDefaults"/> .
	/// For example, you can set the value of the option 'A' with an 'Int32' object using the following method call:
	/// <code>
	///   optionSet.SetValue("A", -10);
	/// </code>
	/// Note that you can set the value of the option 'A' to NULL (using the same default conversions):
	/// <code>
	///   optionSet.SetValue("A", null);
	/// </code>
	/// </para>
	/// <para>The methods <see cref="CopyTo"/> or <see cref="Clone"/> allows you to copy this <see cref="OptionSet"/> object to another instance. For example:
	/// <code>
	///   OptionSet optionSetCopy = optionSet.Clone() as OptionSet;
	/// </code>
	/// </para>
	/// <para><see cref="OptionSet"/> is an abstract class and it should be inherited in order to be used. The simplest inherited class may look like the following one:
	/// <code>
	///   public class SampleOptionSet : OptionSet {
	///     public SampleOptionSet() {
	///       this.RegisterOption("OptionX", typeof(int), 5, null);
	///       this.RegisterOption("OptionY", typeof(bool), false, null);
	///       this.RegisterOption("OptionZ", typeof(string), null, null);
	///     }
	///   }
	/// </code>
	/// </para>
	/// <para>Also, a derived class may include properties and fields which will be reflected as options. For example, the following class has two options: one with ID "OptionA" is a bound property, and another one with ID "OptionD" is a bound field.
	/// <code>
	///   public class SampleOptionSet : OptionSet {
	///     [OptionAttribute("OptionA", DefaultValue = 1f)]
	///     public Single PropertyA { get; set; }
	///     
	///     [Option("OptionD", DefaultValue = "def", TypeConverter=typeof(TypeConverterD))]
	///     public String strB;
	///   }
	/// </code>
	/// </para>
	/// </remarks>
	public abstract class OptionSet : ICloneable {

		/// <summary>
		/// Describes one registered option: its ID, where its value lives (the option object
		/// itself, a field or a property), the type of its values, its default and the converter
		/// type used to convert its values.
		/// </summary>
		protected internal sealed class Option {

			/// <summary>
			/// Default keeps the value in Option.Value; Field and Property read and write the
			/// member in MemberInfo on the option set instance.
			/// </summary>
			internal enum ValueBinding {
				Default = 0,
				Field,
				Property
			}

			internal readonly String ID;
			internal readonly ValueBinding Binding;
			internal readonly MemberInfo MemberInfo;
			internal readonly Type ValuesType;
			internal readonly Object DefaultValue;
			internal readonly Type TypeConverter;
			internal Object Value;

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			internal Option(String ID, ValueBinding binding, MemberInfo memberInfo, Type valuesType, Object defaultValue, Type typeConverter) {
				this.ID = ID;
				this.Binding = binding;
				this.MemberInfo = memberInfo;
				this.ValuesType = valuesType;
				this.DefaultValue = defaultValue;
				this.TypeConverter = typeConverter;
				// The current value starts as the default, so a freshly registered option reads
				// back its default before any SetValue call.
				this.Value = defaultValue;
			}
		}

		/// <summary>
		/// Maps a value type to the converter type used when an option names no converter of its
		/// own. The map is shared by all option sets and consulted by GetTypeConverterForOption.
		/// </summary>
		protected internal static Dictionary<Type, Type> standardTypeConverters = new Dictionary<Type, Type>();
		/// <summary>
		/// Converter instances are cached process-wide, keyed by the converter type together with
		/// the value type, so two options with the same value type and different converter types
		/// each get their own converter. Access is not synchronized.
		/// </summary>
		private static Dictionary<KeyValuePair<Type, Type>, System.ComponentModel.TypeConverter> typeConverters = new Dictionary<KeyValuePair<Type, Type>, System.ComponentModel.TypeConverter>();
		static OptionSet() {
			standardTypeConverters[typeof(SByte)] = typeof(SByteConverter);
			standardTypeConverters[typeof(Byte)] = typeof(ByteConverter);
			standardTypeConverters[typeof(Int16)] = typeof(Int16Converter);
			standardTypeConverters[typeof(UInt16)] = typeof(UInt16Converter);
			standardTypeConverters[typeof(Int32)] = typeof(Int32Converter);
			standardTypeConverters[typeof(UInt32)] = typeof(UInt32Converter);
			standardTypeConverters[typeof(Int64)] = typeof(Int64Converter);
			standardTypeConverters[typeof(UInt64)] = typeof(UInt64Converter);
			standardTypeConverters[typeof(Single)] = typeof(SingleConverter);
			standardTypeConverters[typeof(Double)] = typeof(DoubleConverter);
			standardTypeConverters[typeof(Decimal)] = typeof(DecimalConverter);
			standardTypeConverters[typeof(Boolean)] = typeof(BooleanConverter);
			standardTypeConverters[typeof(Char)] = typeof(CharConverter);
			standardTypeConverters[typeof(CultureInfo)] = typeof(CultureInfoConverter);
			standardTypeConverters[typeof(TimeSpan)] = typeof(TimeSpanConverter);
			standardTypeConverters[typeof(Guid)] = typeof(GuidConverter);
			standardTypeConverters[typeof(String)] = typeof(StringConverter);
			standardTypeConverters[typeof(Uri)] = typeof(UriTypeConverter);
		}

		/// <summary>
		/// Option IDs are unique keys. RegisterOption and the reflection scan throw instead of
		/// replacing an entry that already exists.
		/// </summary>
		private Dictionary<String, Option> optionTable = new Dictionary<String, Option>();

		/// <summary>
		/// Creates an <see cref="OptionSet"/> object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public OptionSet() {
			// This runs in the base constructor, before the derived constructor body. Marked
			// fields and properties are therefore registered first, and a later RegisterOption
			// call with the same ID throws. NoReflectedOptions is virtual and read here, so an
			// override must not depend on derived state that is not yet initialized.
			if (!NoReflectedOptions)
				AddReflectedOptions(GetType(), true);
		}

		/// <summary>
		/// Gets the current value of the specified option.
		/// </summary>
		/// <typeparam name="T">The required type of the current value of the specified option.</typeparam>
		/// <param name="optionID">The ID of the required option in the set.</param>
		/// <returns>
		/// The value of the option. If the required type is <see cref="Object"/>, then objects of any type will be returned (<c>null</c> values also may be returned).
		/// If the required type is a value type (not a class type no others), then all objects of the option will be converted or cast to the required type.
		/// Otherwise, all objects of the option will be converted to the required type or cast (if the conversion is impossible).
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public T GetValue<T>(String optionID) {
			if (String.IsNullOrEmpty(optionID))
				throw new ArgumentNullException("optionID");
			// Both a null and an empty ID are rejected above, so GetOption never receives a null
			// key.
			Option option = GetOption(optionID);
			if (option == null)
				throw new ArgumentException(String.Format("The option '{0}' is not registered within the option set.", optionID));
			Object v = GetOptionValue(option);
			Type resultType = typeof(T);
			// A null value can only be returned as a class type. Nullable<T> is a struct, so
			// asking for int? also throws here.
			if (v == null) {
				if (resultType.IsClass)
					return (T)v;
				throw new InvalidCastException(String.Format("The current option's value is NULL, which cannot be converted to a value type '{0}'", resultType.FullName));
			}

			// An exact or assignable type is returned without conversion. Asking for Object
			// therefore returns the raw value.
			if (v is T)
				return (T)v;

			T result;
			// Otherwise the value goes through the option's converter, for example an Int32 option
			// read as String returns "5" formatted with the invariant culture.
			if (!ConvertOptionValue(option, v, out result))
				throw new InvalidCastException(String.Format("The value of the option '{0}' cannot be converted to the type '{1}'.", optionID, resultType.FullName));
			return result;
		}

		/// <summary>
		/// Tries get the current value of the specified option.
		/// </summary>
		/// <typeparam name="T">The required type of the current value of the specified option.</typeparam>
		/// <param name="optionID">The ID of the required option in the set.</param>
		/// <param name="result">When this method returns, contains the value of the option converted to the required type, or the default value of the type on failure.</param>
		/// <returns>
		/// <c>true</c> if the value of the option was obtained; otherwise, <c>false</c>.
		/// </returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean TryGetValue<T>(String optionID, out T result) {
			// Unlike GetValue, a missing or empty ID or an unregistered option returns false
			// instead of throwing.
			result = default(T);
			if (String.IsNullOrEmpty(optionID))
				return false;

			Option option = GetOption(optionID);
			if (option == null)
				return false;
			Object v = GetOptionValue(option);
			Type resultType = typeof(T);
			if (v == null) {
				if (resultType.IsClass)
					 result = (T)v;
				// A null value succeeds only when T is a class type. For a value type, result
				// stays default(T) and false is returned.
				return resultType.IsClass;
			}

			if (v is T) {
				result = (T)v;
				return true;
			}

			// The converter can still throw, for example a FormatException, and that exception is
			// not caught here.
			if (!ConvertOptionValue(option, v, out result))
				return false;
			return true;
		}

		/// <summary>
		/// Sets the specified value to an option of the given identifier.
		/// </summary>
		/// <param name="optionID">The ID of the required option in the set.</param>
		/// <param name="value">The value that must set to the required option.</param>
		/// <remarks>
		/// <para>If the specified option uses value-type objects,
		/// then the value cannot be <c>null</c>, and it will be converted to the type of values of the property.</para>
		/// </remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetValue(String optionID, Object value) {
			if (String.IsNullOrEmpty(optionID))
				throw new ArgumentNullException("optionID");

			Option option = GetOption(optionID);
			if (option == null)
				throw new ArgumentException(String.Format("The option '{0}' is not registered within the option set.", optionID));

			// The target type comes from the virtual GetOptionValueType, while AreValuesEqual and
			// the converters read option.ValuesType directly. An override that changes the type
			// must keep the two consistent.
			Type resultType = GetOptionValueType(option);
			if (value == null) {
				if (resultType.IsClass)
					SetOptionValue(option, null);
				else
					throw new ArgumentException(String.Format("The option '{0}' is a value type, so it cannot be set to NULL.", optionID), "value");
			} else {
				Type valueType = value.GetType();
				// The type check is exact, so a subclass of the value type is still passed through
				// ConvertToOptionValue.
				if (valueType != resultType) {
					Object convertedValue;
					// Conversion failure throws ArgumentException, but a converter that throws
					// while converting passes its own exception through.
					if (!ConvertToOptionValue(option, value, out convertedValue))
						throw new ArgumentException(String.Format("The option '{0} accepts values of type '{1}' and cannot be converted from type '{2}'.", optionID, resultType.FullName, valueType.FullName), "value");
					value = convertedValue;
				}
				SetOptionValue(option, value);
			}
		}

		/// <summary>
		/// Gets the default value of the specified option.
		/// </summary>
		/// <typeparam name="T">The required type of the default value of the specified option.</typeparam>
		/// <param name="optionID">The ID of the required option in the set.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public T GetDefaultValue<T>(String optionID) {
			if (String.IsNullOrEmpty(optionID))
				throw new ArgumentNullException("optionID");
			Option option = GetOption(optionID);
			if (option == null)
				throw new ArgumentException(String.Format("The option '{0}' is not registered within the option set.", optionID));
			// The default is run through the same null and conversion rules as the current value
			// in GetValue.
			Object v = GetOptionDefaultValue(option);
			Type resultType = typeof(T);
			if (v == null) {
				if (resultType.IsClass)
					return (T)v;
				throw new InvalidCastException(String.Format("The current option's value is NULL, which cannot be converted to a value type '{0}'", resultType.FullName));
			}

			if (v is T)
				return (T)v;

			T result;
			if (!ConvertOptionValue(option, v, out result))
				throw new InvalidCastException(String.Format("The value of the option '{0}' cannot be converted to the type '{1}'.", optionID, resultType.FullName));
			return result;
		}

		/// <summary>
		/// Tries get the default value of the specified option.
		/// </summary>
		/// <typeparam name="T">The required type of the default value of the specified option.</typeparam>
		/// <param name="optionID">The ID of the required option in the set.</param>
		/// <param name="result">When this method returns, contains the default value of the option converted to the required type, or the default value of the type on failure.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean TryGetDefaultValue<T>(String optionID, out T result) {
			result = default(T);
			if (String.IsNullOrEmpty(optionID))
				return false;

			Option option = GetOption(optionID);
			if (option == null)
				return false;
			Object v = GetOptionDefaultValue(option);
			Type resultType = typeof(T);
			if (v == null) {
				if (resultType.IsClass)
					result = (T)v;
				return resultType.IsClass;
			}

			if (v is T) {
				result = (T)v;
				return true;
			}

			if (!ConvertOptionValue(option, v, out result))
				return false;
			return true;
		}

		/// <summary>
		/// Resets the values of all options to their defaults.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ResetToDefaults() {
			// SetOptionValue does not add or remove table entries, so enumerating optionTable
			// while resetting is allowed. For bound members, the default is written back into the
			// field or property.
			foreach (var pair in optionTable) {
				Option option = pair.Value;
				Object defVal = GetOptionDefaultValue(option);
				SetOptionValue(option, defVal);
			}
		}

		/// <summary>
		/// Copies the properties of this object and their values to another object.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void CopyTo(OptionSet optionSet) {
			if (optionSet == null)
				throw new ArgumentNullException("optionSet");

			// Only options registered in this set are copied. The target must know each ID, or its
			// SetValue throws ArgumentException partway through, leaving earlier options already
			// copied.
			foreach (var pair in optionTable) {
				String ID = pair.Key;
				Object value = GetValue<Object>(ID);
				// Values that implement ICloneable are cloned, so the copy does not share mutable
				// instances such as arrays. Other reference values are shared.
				ICloneable clonableValue = value as ICloneable;
				if (clonableValue != null)
					value = clonableValue.Clone();
				optionSet.SetValue(ID, value);
			}
		}

		/// <summary>
		/// Makes a copy of this object.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public object Clone() {
			// DuplicateInstance runs the parameterless constructor, so reflected and registered
			// options already exist in the copy before CopyTo fills in the values.
			OptionSet optionSetCopy = DuplicateInstance();
			CopyTo(optionSetCopy);
			return optionSetCopy;
		}

		/// <summary>
		/// Compares two values of the specified option.
		/// </summary>
		/// <param name="optionID">The option to compare.</param>
		/// <param name="x">The first value to compare.</param>
		/// <param name="y">The second value to compare.</param>
		/// <returns><c>true</c> if both values are equal; otherwise, <c>false</c>.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean AreValuesEqual(String optionID, Object x, Object y) {
			if (String.IsNullOrEmpty(optionID))
				throw new ArgumentNullException("optionID");

			Option option = GetOption(optionID);
			if (option == null)
				throw new ArgumentException(String.Format("The option '{0}' is no a part of the option set.", optionID));

			// Null is allowed only for class-typed options, matching the rule in SetValue.
			if (x == null && !option.ValuesType.IsClass)
				throw new ArgumentException(String.Format("The first value cannot be NULL, because the option '{0}' stores value-type (not class-type) values.", optionID));
			if (y == null && !option.ValuesType.IsClass)
				throw new ArgumentException(String.Format("The second value cannot be NULL, because the option '{0}' stores value-type (not class-type) values.", optionID));

			if (x != null) {
				Type valueType = x.GetType();
				// A value whose type differs is first converted to the option's type, so "5" and 5
				// compare equal for an Int32 option. When conversion fails, x has already been
				// reset to null by the out parameter, so the message shows an empty value.
				if (valueType != option.ValuesType && !ConvertToOptionValue(option, x, out x))
					throw new ArgumentException(String.Format("The first value '{0}' is not valid for the option '{1}'.", x, optionID));
			}
			if (y != null) {
				Type valueType = y.GetType();
				if (valueType != option.ValuesType && !ConvertToOptionValue(option, y, out y))
					throw new ArgumentException(String.Format("The second value '{0}' is not valid for the option '{1}'.", y, optionID));
			}

			return AreOptionValuesEqual(option, x, y);
		}

		#region Protected
		/// <summary>
		/// Gets the list of the IDs of all options in the set.
		/// </summary>
		public ICollection<String> OptionList { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return optionTable.Keys; } }

		/// <summary>
		/// Gets a value indicating whether the options will be reflected from properties and fields.
		/// </summary>
		/// <value>
		/// <c>true</c> if no property and field will be reflected as options; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// <para>By default, this property returns <c>false</c>, so all class properties and fields marked with the <see cref="OptionAttribute"/>
		/// will be reflected by this class as options.</para>
		/// <para>If this property returns <c>true</c> the property and fields still can register their options via the method <see cref="RegisterOption(String, Type, Object, Type)"/> .</para>
		/// </remarks>
		protected virtual Boolean NoReflectedOptions { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return false; } }

		/// <summary>
		/// Registers an option with a specified value.
		/// </summary>
		/// <param name="optionID">The ID that uniquely distinguish the option in the <see cref="OptionSet"/> among other options.</param>
		/// <param name="valuesType">The type of values of the option.</param>
		/// <param name="defaultValue">
		/// The default value of the option.
		/// If <paramref name="valuesType"/> gets a non-class type, then this parameter should not be <c>null</c>.
		/// <para>If the specified type is <c>null</c>, then the values type will defined from the type of the default value.</para>
		/// </param>
		/// <param name="typeConverter">
		/// The type of the converter used to convert objects of one type to objects of the option's type (and vise versa).
		/// This behavior can be also overridden by the method GetTypeConverterForOption .
		/// <para>If the specified type is <c>null</c>, then the converter for this option will be determined automatically.
		/// </para>
		/// </param>
		/// <returns>New <see cref="Option"/> object.</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected Option RegisterOption(String optionID, Type valuesType, Object defaultValue, Type typeConverter) {
			if (String.IsNullOrEmpty(optionID))
				throw new ArgumentNullException("optionID");
			// Without a type, the type is inferred from the default, so a null default makes it
			// impossible to know the type.
			if (valuesType == null) {
				if (defaultValue == null)
					throw new ArgumentNullException("valuesType");
				valuesType = defaultValue.GetType();
			} else {
				if (!valuesType.IsClass && defaultValue == null)
					throw new ArgumentException("The given default value cannot be NULL, because the specified type is a value type (not class type).", "defaultValue");
				// The default must match exactly, so a subtype instance or a boxed Int32 given for
				// an Int64 option is rejected.
				if (defaultValue != null && defaultValue.GetType() != valuesType)
					throw new ArgumentException("A type of the default value mismatches the specified type for the option value.", "defaultValue");
			}
			if (optionTable.ContainsKey(optionID))
				throw new ArgumentException(String.Format("The option '{0}' is already registered.", optionID), "optionID");

			Option option = new Option(optionID, Option.ValueBinding.Default, null, valuesType, defaultValue, typeConverter);
			optionTable.Add(optionID, option);
			return option;
		}

		/// <summary>
		/// Gets an <see cref="Option"/> object by its identifier.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual Option GetOption(String optionID) {
			Option result;
			// TryGetValue leaves result null when the ID is missing, and callers treat null as
			// "not registered".
			optionTable.TryGetValue(optionID, out result);
			return result;
		}

		/// <summary>
		/// Returns the type of values of the specified option.
		/// </summary>
		/// <param name="option">A <see cref="Option"/> instance.</param>
		/// <returns>The type of values of the specified option.</returns>
		/// <remarks>This method by default returns the value of the <see cref="Option.ValuesType"/> property of the specified option.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual Type GetOptionValueType(Option option) {
			return option.ValuesType;
		}

		/// <summary>
		/// Returns the valuses of the specified option.
		/// </summary>
		/// <param name="option">A <see cref="Option"/> instance.</param>
		/// <returns>The value of the specified option.</returns>
		/// <remarks>This method by default properly extracts property values depending on their kind, if the property is bound to fields or properties.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual Object GetOptionValue(Option option) {
			// Bound options always read the live member, so values assigned directly to the field
			// or property are seen here.
			if (option.Binding == Option.ValueBinding.Default)
				return option.Value;
			if (option.Binding == Option.ValueBinding.Property)
				return ((PropertyInfo)option.MemberInfo).GetValue(this, null);
			if (option.Binding == Option.ValueBinding.Field)
				return ((FieldInfo)option.MemberInfo).GetValue(this);
			// Only reachable when an Option carries a binding outside the three known values.
			throw new ArgumentException("Invalid option binding type.");
		}

		/// <summary>
		/// Returns the default value of the specified option.
		/// </summary>
		/// <param name="option">A <see cref="Option"/> instance.</param>
		/// <returns>The deafult value of the specified option.</returns>
		/// <remarks>This method by default returns the value of the <see cref="Option.DefaultValue"/> property of the specified option.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual Object GetOptionDefaultValue(Option option) {
			return option.DefaultValue;
		}


		/// <summary>
		/// Sets the value for the specified option.
		/// </summary>
		/// <param name="option">A <see cref="Option"/> instance.</param>
		/// <param name="value">The value to set.</param>
		/// <remarks>This method by default properly assigns property values depending on their kind, if the property is bound to fields or properties.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual void SetOptionValue(Option option, Object value) {
			if (option.Binding == Option.ValueBinding.Default)
				option.Value = value;
			else if (option.Binding == Option.ValueBinding.Property)
				((PropertyInfo)option.MemberInfo).SetValue(this, value, null);
			else if (option.Binding == Option.ValueBinding.Field)
				((FieldInfo)option.MemberInfo).SetValue(this, value);
			else
				throw new ArgumentException("Invalid option binding type.");
		}


		/// <summary>
		/// Compares the values of the specified option.
		/// </summary>
		/// <param name="option">A <see cref="Option"/> instance.</param>
		/// <param name="x">The first value to compare.</param>
		/// <param name="y">The second value to compare.</param>
		/// <returns><c>true</c> if both values are equal; otherwise, <c>false</c>.</returns>
		/// <remarks>This method by default compares objects using methods <see cref="IComparable.CompareTo"/> if they support this interface, or by default <see cref="Object.Equals(Object)"/> method otherwise.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual Boolean AreOptionValuesEqual(Option option, Object x, Object y) {
			if (x == null && y == null)
				return true;
			if (x == null || y == null)
				return false;

			// Casts use option.ValuesType, so both values must already be of that exact type;
			// AreValuesEqual converts them first.
			if (option.ValuesType == typeof(SByte))
				return (SByte)x == (SByte)y;
			if (option.ValuesType == typeof(Byte))
				return (Byte)x == (Byte)y;
			if (option.ValuesType == typeof(Int16))
				return (Int16)x == (Int16)y;
			if (option.ValuesType == typeof(UInt16))
				return (UInt16)x == (UInt16)y;
			if (option.ValuesType == typeof(Int32))
				return (Int32)x == (Int32)y;
			if (option.ValuesType == typeof(UInt32))
				return (UInt32)x == (UInt32)y;
			if (option.ValuesType == typeof(Int64))
				return (Int64)x == (Int64)y;
			if (option.ValuesType == typeof(UInt64))
				return (UInt64)x == (UInt64)y;
			if (option.ValuesType == typeof(Single))
				return (Single)x == (Single)y;
			if (option.ValuesType == typeof(Double))
				return (Double)x == (Double)y;
			if (option.ValuesType == typeof(Decimal))
				return (Decimal)x == (Decimal)y;
			if (option.ValuesType == typeof(Boolean))
				return (Boolean)x == (Boolean)y;
			if (option.ValuesType == typeof(Char))
				return (Char)x == (Char)y;
			if (option.ValuesType == typeof(String))
				return String.CompareOrdinal((String)x, (String)y) == 0;
			if (option.ValuesType == typeof(DateTime))
				return (DateTime)x == (DateTime)y;
			if (option.ValuesType == typeof(DateTimeOffset))
				return (DateTimeOffset)x == (DateTimeOffset)y;
			if (option.ValuesType == typeof(TimeSpan))
				return (TimeSpan)x == (TimeSpan)y;
			if (option.ValuesType == typeof(Guid))
				return (Guid)x == (Guid)y;
			// Uri uses its overloaded == operator and CultureInfo its Equals, which compare by value.
			if (option.ValuesType == typeof(Uri))
				return (Uri)x == (Uri)y;
			if (option.ValuesType == typeof(CultureInfo))
				return ((CultureInfo)x).Equals(y);

			// Other types fall back to IComparable, then to Equals.
			IComparable comparable = x as IComparable;
			if (comparable != null)
				return comparable.CompareTo(y) == 0;

			return x.Equals(y);
		}


		/// <summary>
		/// Returns the type of the type converter specific for the option.
		/// </summary>
		/// <remarks>This method by default returns the value of the <see cref="Option.TypeConverter"/> property of the specified option.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual Type GetTypeConverterForOption(Option option) {
			// A converter set on the option wins, then the standard map, then EnumConverter for
			// any enum. Null means "no conversion possible".
			if (option.TypeConverter != null)
				return option.TypeConverter;
			Type converter;
			if (standardTypeConverters.TryGetValue(option.ValuesType, out converter))
				return converter;
			if (option.ValuesType.IsEnum)
				return typeof(EnumConverter);
			return null;
		}

		/// <summary>
		/// Converts a value of the specified option into the required type.
		/// </summary>
		/// <param name="option">A <see cref="Option"/> instance.</param>
		/// <param name="value">The value of the specified option.</param>
		/// <param name="convertedValue">The value converted to the required type.</param>
		/// <returns>
		/// <c>true</c> if the value was successfully converted to the required type; otherwise, <c>false</c>.
		/// </returns>
		/// <remarks>This method by default returns <c>false</c> if the option's values cannot be converted to the required type, otherwise it returns <c>true</c>.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual Boolean ConvertOptionValue<T>(Option option, Object value, out T convertedValue) {
			convertedValue = default(T);
			if (typeof(T) == typeof(String)) {
				// DateTime and DateTimeOffset are not in the standard map, so round-trip "o"
				// formatting is special-cased here, for example 2000-01-02T03:04:05.0000000.
				if (option.ValuesType == typeof(DateTime)) {
					convertedValue = (T)(Object)((DateTime)value).ToString("o");
					return true;
				}
				if (option.ValuesType == typeof(DateTimeOffset)) {
					convertedValue = (T)(Object)((DateTimeOffset)value).ToString("o");
					return true;
				}
			}
			Type converterType = GetTypeConverterForOption(option);
			if (converterType == null)
				return false;
			// The converter for the option's value type converts from that type to T.
			TypeConverter converter = GetTypeConverter(converterType, option.ValuesType);
			if (!converter.CanConvertTo(typeof(T)))
				return false;
			// Conversion uses the invariant culture, so text output does not depend on the current
			// thread culture.
			convertedValue = (T)converter.ConvertTo(null, CultureInfo.InvariantCulture, value, typeof(T));
			return true;
		}

		/// <summary>
		/// Converts a value to the type of values of the specified option.
		/// </summary>
		/// <param name="option">A <see cref="Option"/> instance.</param>
		/// <param name="value">A value to convert.</param>
		/// <param name="convertedValue">The specified value converted to the type of the specified option.</param>
		/// <returns><c>true</c> if successfully converted; otherwise, <c>false</c>.</returns>
		/// <remarks>This method by default returns <c>false</c> if specified values' types cannot be converted to the variable's type, otherwise it returns <c>true</c>.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual Boolean ConvertToOptionValue(Option option, Object value, out Object convertedValue) {
			convertedValue = null;
			// DateTime.Parse uses the current culture, unlike the invariant culture used by the
			// converters below, and throws on bad text instead of returning false.
			if (value.GetType() == typeof(String)) {
				if (option.ValuesType == typeof(DateTime)) {
					convertedValue = DateTime.Parse((String)value);
					return true;
				}
				if (option.ValuesType == typeof(DateTimeOffset)) {
					convertedValue = DateTimeOffset.Parse((String)value);
					return true;
				}
			}
			Type converterType = GetTypeConverterForOption(option);
			if (converterType == null)
				return false;
			TypeConverter converter = GetTypeConverter(converterType, option.ValuesType);
			if (!converter.CanConvertFrom(value.GetType()))
				return false;
			convertedValue = converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
			return true;
		}

		/// <summary>
		/// Gets type converter of the specified type.
		/// </summary>
		/// <param name="typeOfTypeConverter">A type, which convers value of another type to a value of the specified type.</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected static System.ComponentModel.TypeConverter GetTypeConverter(Type typeOfTypeConverter, Type valueType) {					
			if (typeOfTypeConverter == null)
				throw new ArgumentNullException("typeOfTypeConverter");
			System.ComponentModel.TypeConverter v;
			// The cache key holds the value type, so converters such as EnumConverter, which
			// depend on the type, get one instance per enum type.
			KeyValuePair<Type, Type> key = new KeyValuePair<Type, Type>(typeOfTypeConverter, valueType);
			if (typeConverters.TryGetValue(key, out v))
				return v;

			Object[] typeConstructorArguments = null;
			// A parameterless constructor is tried first. EnumConverter has only a Type
			// constructor, so it reaches the fallback with valueType as the argument.
			ConstructorInfo typeConstructorInfo = typeOfTypeConverter.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (typeConstructorInfo == null) {
				if (valueType != null) {
					typeConstructorInfo = typeOfTypeConverter.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(Type) }, null);
				} 
				if (typeConstructorInfo == null)
					throw new InvalidOperationException(String.Format("Neither parameterless nor type specific constructor for type '{0}' could not be found.", typeOfTypeConverter.FullName));
				typeConstructorArguments = new Object[] { valueType };
			}
			Object typeConverter = typeConstructorInfo.Invoke(typeConstructorArguments);
			v = typeConverter as System.ComponentModel.TypeConverter;
			if (v == null)
				throw new ArgumentException(String.Format("The given type '{0}' is not a TypeConverter.", typeOfTypeConverter.FullName), "typeOfTypeConverter");
			// The converter is cached after construction, and later calls with the same key skip
			// constructing it.
			typeConverters[key] = v;
			return v;
		}
		#endregion

		#region Private
		private void AddReflectedOptions(Type type, Boolean reflectInheritedOptions) {
			// The recursion stops at OptionSet itself, since only derived types declare option
			// members.
			if (type == typeof(OptionSet))
				return;
			// DeclaredOnly combined with the walk up the base types visits each member once.
			// Derived members are registered before base ones, so a duplicate ID throws at the
			// base level.
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				Object[] attrs = property.GetCustomAttributes(typeof(OptionAttribute), false);
				// Inherited attributes are not read, and only a single OptionAttribute on the
				// member counts.
				if (attrs != null && attrs.Length == 1) {
					OptionAttribute attribute = (OptionAttribute)attrs[0];
					String id = attribute.OptionID;
					if (String.IsNullOrEmpty(id))
						id = property.Name;

					if (optionTable.ContainsKey(id))
						throw new InvalidOperationException(String.Format("The property '{0}' cannot be an option, because the option '{1}' is already defined.", property.Name, id));
					if (!property.CanRead)
						throw new InvalidOperationException(String.Format("The property '{0}' must have a getter to be an option.", property.Name));
					if (!property.CanWrite)
						throw new InvalidOperationException(String.Format("The property '{0}' must have a setter to be an option.", property.Name));
					// The default is not checked against the member type, and the member itself is
					// not set at construction, so it keeps its own initial value until
					// ResetToDefaults runs.
					Option option = new Option(id, Option.ValueBinding.Property, property, property.PropertyType, attribute.DefaultValue, attribute.TypeConverter ?? ConvertTypeConverter(property.PropertyType));
					optionTable.Add(id, option);
				}
			}

			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				Object[] attrs = field.GetCustomAttributes(typeof(OptionAttribute), false);
				if (attrs != null && attrs.Length == 1) {
					OptionAttribute attribute = (OptionAttribute)attrs[0];
					String id = attribute.OptionID;
					if (String.IsNullOrEmpty(id))
						id = field.Name;

					if (optionTable.ContainsKey(id))
						throw new InvalidOperationException(String.Format("The field '{0}' cannot be an option, because the option '{1}' is already defined.", field.Name, id));
					// Readonly fields are rejected because FieldInfo.SetValue would have to write
					// them after construction.
					if (field.IsInitOnly)
						throw new InvalidOperationException(String.Format("The field '{0}' must not be 'InitOnly' to be an option.", field.Name));
					Option option = new Option(id, Option.ValueBinding.Field, field, field.FieldType, attribute.DefaultValue, attribute.TypeConverter ?? ConvertTypeConverter(field.FieldType));
					optionTable.Add(id, option);
				}
			}
			if (reflectInheritedOptions)
				AddReflectedOptions(type.BaseType, reflectInheritedOptions);
		}

		/// <summary>
		/// Takes the converter from a TypeConverterAttribute on the value type when the option
		/// names none.
		/// </summary>
		private static Type ConvertTypeConverter(Type valueType) {
			if (valueType == null)
				throw new ArgumentNullException("valueType");
			Object[] attrs = valueType.GetCustomAttributes(typeof(TypeConverterAttribute), true);
			if (attrs == null || attrs.Length == 0)
				return null;
			for (Int32 i = 0; i < attrs.Length; i++) {
				TypeConverterAttribute attr = (TypeConverterAttribute)attrs[i];
				Type converter = null;
				try {
					// Type.GetType returns null for names it cannot resolve in the calling or core
					// assembly, and that null is returned without trying the other attributes.
					// Only an exception skips to the next one.
					converter = Type.GetType(attr.ConverterTypeName);
				} catch (Exception) {
					continue;
				}
				return converter;
			}
			return null;
		}

		/// <summary>
		/// Returns a new object instance of this very type.
		/// </summary>
		/// <remarks>
		/// This method by default invokes the parameterless constructor of the type.</remarks>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual OptionSet DuplicateInstance() {
			Type thisType = GetType();
			// Non-public constructors are accepted, so a derived type may keep its constructor
			// private and still be cloned.
			ConstructorInfo constructor = thisType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (constructor == null)
				throw new MissingMethodException(String.Format("The parameterless constructor for type '{0}' could not be found.", thisType.FullName));
			Object instance = constructor.Invoke(null);
			return (OptionSet)instance;
		}
		#endregion
	}
}
