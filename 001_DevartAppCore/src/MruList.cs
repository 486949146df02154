namespace Devart.AppCore
{
	using System;
	using System.Runtime.CompilerServices;
	using Devart.AppCore.Contracts;

	// Represents a most recently used (MRU) object list in the application options.
	// A list of objects of the same type often is treated as a single option, but
	// it has additional contract: limited fixed number of items, forgetting the
	// least recent item in case of overflow, removal supported for any visible item.
	public sealed class MruList : OptionSet
	{
		#region Fields

		private int m_MaxItems;
		private object m_EmptyValue;
		private OptionSet.Option[] m_ItemOptions;

		#endregion Fields

		#region Public Constants

		// Namespace-like prefix for MRU item option IDs.
		public static readonly string ItemOptionIDBase = "Item";

		// Option ID for maximum number of displayed items.
		public static readonly string VisibleItemsOptionID = "VisibleItems";

		#endregion

		#region Lifecycle

		// Instantiates the object
		// Arguments: maximum number of items, type of each item, converter type for the item type
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MruList(int maxItems, Type valueType, Type converterType)
		{
			// The limit of 1000 bounds how many item options get registered, one per slot.
			if (maxItems < 1 || maxItems > 1000)
				throw new ArgumentException("The maximum number of items must fall within range from 1 through 1000.");
			if (valueType == null)
				throw new ArgumentNullException("valueType");
			// Only reference types are allowed, because emptiness is tested by reference
			// comparison with the null m_EmptyValue.
			if (!valueType.IsClass)
				throw new ArgumentException("Structure types are not supported yet.", "valueType");
			m_MaxItems = maxItems;
			m_EmptyValue = null;

			m_ItemOptions = new OptionSet.Option[maxItems];
            // VisibleItems starts out equal to the full capacity.
            RegisterOption(VisibleItemsOptionID, typeof(Int32), maxItems, null);
            for (int i = 0; i < maxItems; i++)
                m_ItemOptions[i] = RegisterOption(MruList.GetItemID(i), valueType, m_EmptyValue, converterType);
		}
		
		#endregion Lifecycle

		#region Protected Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override OptionSet DuplicateInstance()
		{
			// The duplicate is rebuilt from the first slot's type and converter, since every slot
			// shares them.
			return new MruList(m_MaxItems, m_ItemOptions[0].ValuesType, m_ItemOptions[0].TypeConverter);
		}

		protected override bool NoReflectedOptions
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return true; }
		}

		#endregion Protected Methods

		#region Public Properties

		// Gets the maximum number of most recently used items.
		public int MaxItems
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return m_MaxItems; }
		}

		// Gets or sets the maximum number of the most recently used items
		// that will be visible for any external code.
		public int MaxVisibleItems
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return GetValue<int>(MruList.VisibleItemsOptionID); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				int maxVisibleItems = value;
				// The value is clamped to the range 1 through MaxItems, so a value of 0 gets
				// stored as 1.
				if (maxVisibleItems < 1)
					maxVisibleItems = 1;
				if (maxVisibleItems > m_MaxItems)
					maxVisibleItems = m_MaxItems;
				SetValue(MruList.VisibleItemsOptionID, maxVisibleItems);
			}
		}

		// Gets the current number of items with non-null values.
		public int ItemCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Counting stops at the first empty slot. This is valid because the add and remove
				// methods keep the filled items packed at the front.
				for (int k = 0; k < m_ItemOptions.Length; k++)
					if (m_ItemOptions[k].Value == m_EmptyValue)
						return k;
				return m_ItemOptions.Length;
			}
		}

		#endregion Public Properties

		#region Public Methods
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T GetItem<T>(int ordinal)
		{
			return GetValue<T>(MruList.GetItemID(ordinal));
		}

		// Insert an item to the head of the list; move the items down the list.
		// Discard the last item if item count exceeds the limit.
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddItem(object item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			// An item of a different type is converted to the slot type, so that equality checks
			// and storage always work on a single type.
			if (item.GetType() != m_ItemOptions[0].ValuesType)
			{
				object converted;
				if (!ConvertToOptionValue(m_ItemOptions[0], item, out converted))
					throw new ArgumentException(string.Format("The items must be of type '{0}' and cannot be converted from type '{1}'.", m_ItemOptions[0].ValuesType.FullName, item.GetType().FullName), "item");
				item = converted;
			}

			// Remove the duplicating items if exist
			// and move the other items forward
			RemoveItem(item);

			object tempValue = item;
			// Each value moves one slot down, and the value pushed out of the last slot is
			// dropped. For example, with a capacity of 3 holding [A, B, C], adding D gives [D, A,
			// B].
			for (int k = 0; k < m_ItemOptions.Length; k++)
			{
				OptionSet.Option option = m_ItemOptions[k];
				object tempValue2 = option.Value;
				option.Value = tempValue;
				tempValue = tempValue2;
			}
		}

		// Remove the duplicating items and move the other items forward.
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool RemoveItem(object item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			if (item.GetType() != m_ItemOptions[0].ValuesType)
			{
				object converted;
				if (!ConvertToOptionValue(m_ItemOptions[0], item, out converted))
					throw new ArgumentException(string.Format("The items must be of type '{0}' and cannot be converted from type '{1}'.", m_ItemOptions[0].ValuesType.FullName, item.GetType().FullName), "item");
				item = converted;
			}

			int offset = 0;
			bool found = false;
			for (int k = 0; k < m_ItemOptions.Length; k++)
			{
				// Empty slots are never matched. Non-matching values are packed toward the front,
				// which closes any gaps.
				if (m_ItemOptions[k].Value != m_EmptyValue &&
					AreOptionValuesEqual(m_ItemOptions[k], m_ItemOptions[k].Value, item))
				{
					found = true;
				}
				else
				{
					m_ItemOptions[offset].Value = m_ItemOptions[k].Value;
					offset++;
				}
			}
			// Every slot after the packed values is cleared, so the items remain contiguous.
			for (int k = offset; k < m_MaxItems; k++)
			{
				m_ItemOptions[k].Value = m_EmptyValue;
			}

			return found;
		}

		// Remove an item at the specified position and move all other items forward.
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool RemoveItemByIndex(int itemIndex)
		{
			if (itemIndex < 0 || itemIndex >= m_MaxItems)
				throw new ArgumentException("Item index is out of range.", "itemIndex");

			OptionSet.Option itemOption = m_ItemOptions[itemIndex];
			// Returns false for an empty slot, because there is nothing to remove.
			if (itemOption.Value == m_EmptyValue)
				return false;

			for (int k = itemIndex; k < m_ItemOptions.Length; k++)
			{
				OptionSet.Option option = m_ItemOptions[k];
				object newValue = m_EmptyValue;
				// The last slot has no successor, so it always becomes empty.
				if (k + 1 < m_ItemOptions.Length)
					newValue = m_ItemOptions[k + 1].Value;
				option.Value = newValue;
			}
			return true;
		}

		// Clear all items
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ClearItems()
		{
			for (int k = 0; k < m_ItemOptions.Length; k++)
				m_ItemOptions[k].Value = m_EmptyValue;
		}

		// Construct an option ID for MRU item at the specified index
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetItemID(int index)
		{
			// IDs are 1-based: index 0 maps to "Item1".
			return MruList.ItemOptionIDBase + (index + 1).ToString();
		}
		
		#endregion Public Methods
	}
}
