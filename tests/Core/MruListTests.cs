/*
 * Tests most-recently-used ordering, capacity and item conversion in MruList. Items joins the
 * items from index 0 on, so "cba" means c is the most recent.
 */
using System;
using Devart.AppCore;
using Xunit;

namespace BackEnd.Tests.Core
{
	public sealed class MruListTests
	{
		private static string Items(MruList list)
		{
			string result = string.Empty;
			for (int i = 0; i < list.ItemCount; i++)
				result += list.GetItem<string>(i);
			return result;
		}

		[Fact]
		public void AddReAddRemoveAndCapacity()
		{
			MruList list = new MruList(3, typeof(string), null);
			list.AddItem("a");
			list.AddItem("b");
			list.AddItem("c");
			Assert.Equal("cba", Items(list));

			// Adding an item already present moves it to the front instead of adding it twice: cba
			// becomes acb.
			list.AddItem("a");
			Assert.Equal("acb", Items(list));

			// At capacity 3, adding d drops the oldest item, b: acb becomes dac.
			list.AddItem("d");
			Assert.Equal("dac", Items(list));

			Assert.True(list.RemoveItem("a"));
			Assert.False(list.RemoveItem("x"));
			Assert.Equal("dc", Items(list));
			Assert.Equal(2, list.ItemCount);
		}

		[Fact]
		public void ItemOfAnotherTypeIsConvertedToTheItemType()
		{
			MruList list = new MruList(2, typeof(Uri), null);
			list.AddItem("http://example.com/a");
			Assert.Equal(new Uri("http://example.com/a"), list.GetItem<Uri>(0));
			Assert.True(list.RemoveItem("http://example.com/a"));
			// A plain object cannot be converted to Uri, so AddItem throws ArgumentException.
			Assert.Throws<ArgumentException>(() => list.AddItem(new object()));
		}
	}
}
