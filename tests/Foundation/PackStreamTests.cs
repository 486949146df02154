/*
 * Checks PackStream output by decoding it independently: Unpack parses the header, the block data
 * and the block table, and Depack expands packed blocks. PackAll writes through the stream in two
 * uneven calls and closes it, and the tests compare the unpacked bytes with the input. A base
 * stream that fails on write must end the writing thread, report its error from Write and from
 * Close, and leave no header.
 */
using System;
using System.IO;
using System.Threading;
using Devart.Compression;
using Xunit;

namespace BackEnd.Tests.Foundation
{
	public class PackStreamTests
	{
		/// <summary>
		/// Unpacked block size of 1 MiB; the last block may be shorter.
		/// </summary>
		const int Block = 0x100000;

		// Reads the image PackStream writes: the 'QM' header with 7-byte unpacked and packed
		// lengths, the blocks, then three bytes per block (length, 0x80 when packed).
		static byte[] Unpack(byte[] image)
		{
			Assert.Equal((byte)'Q', image[0]);
			Assert.Equal((byte)'M', image[1]);
			// Unpacked length at offset 2 and packed length at 9, each 7 bytes, so block data
			// starts at 16.
			long imageLength = ReadInt56(image, 2), packLength = ReadInt56(image, 9);
			// Rounds up: Block * 2 + 12345 bytes give 3 blocks.
			int blocks = (int)((imageLength + Block - 1) / Block);
			Assert.Equal(16 + packLength + blocks * 3, image.Length);

			var result = new byte[imageLength];
			int src = 16, table = (int)(16 + packLength), dst = 0;
			for (int i = 0; i < blocks; i++, table += 3)
			{
				// Length is 23 bits, low byte first; the top bit of the third byte is the packed
				// flag and is masked off.
				int length = image[table] | image[table + 1] << 8 | (image[table + 2] & 0x7F) << 16;
				// Every block unpacks to a full Block except the last, which gets the remainder.
				int size = (int)Math.Min(Block, imageLength - dst);
				if ((image[table + 2] & 0x80) != 0)
					Depack(image, src, result, dst, size);
				else
					Array.Copy(image, src, result, dst, length);
				src += length;
				dst += size;
			}
			return result;
		}

		/// <summary>
		/// Reads from the highest byte down, shifting each one in below those already read, so the
		/// value is little-endian.
		/// </summary>
		static long ReadInt56(byte[] b, int at)
		{
			long v = 0;
			for (int i = 6; i >= 0; i--)
				v = v << 8 | b[at + i];
			return v;
		}

		// BriefLZ depacker: first byte as is, then 16-bit tag words read from the top bit down.
		static void Depack(byte[] src, int pos, byte[] dst, int start, int size)
		{
			// pos moves past tag words as well as literal bytes, so tags and data interleave in
			// one stream and bit refills only when all 16 bits are spent.
			int tag = 0, bits = 0, end = start + size, d = start;
			Func<int> bit = () =>
			{
				if (bits == 0) { tag = src[pos] | src[pos + 1] << 8; pos += 2; bits = 16; }
				bits--;
				return (tag >> bits) & 1;
			};
			// Starts at 1 and appends one data bit per step while the following flag bit is 1;
			// bits 0 then 0 give 2, the smallest value.
			Func<int> gamma = () =>
			{
				int v = 1;
				do v = (v << 1) + bit(); while (bit() == 1);
				return v;
			};
			dst[d++] = src[pos++];
			while (d < end)
			{
				if (bit() == 1)
				{
					// Match length is at least 4, since gamma is at least 2.
					int len = gamma() + 2;
					// The high part comes from a second gamma minus 2 and the low eight bits from
					// the next byte, plus 1; with gamma 2 and byte 0 the offset is 1, repeating
					// the last byte.
					int off = ((gamma() - 2) << 8) + src[pos++] + 1;
					// Copying byte by byte lets a match overlap itself when the offset is below
					// the length.
					for (int i = 0; i < len; i++, d++)
						dst[d] = dst[d - off];
				}
				else
					dst[d++] = src[pos++];
			}
		}

		/// <summary>
		/// The first Write takes 1000 bytes and the second the rest, so the stream must join input
		/// across calls.
		/// </summary>
		static byte[] PackAll(byte[] data, Stream target)
		{
			var stream = new PackStream(target, false);
			stream.Write(data, 0, 1000);
			stream.Write(data, 1000, data.Length - 1000);
			stream.Close();
			return ((MemoryStream)target).ToArray();
		}

		[Fact]
		public void CompressibleBlocksPackAndUnpackBack()
		{
			var data = new byte[Block * 2 + 12345];
			var rnd = new Random(7);
			string text = "select * from table where id = @id;\n";
			for (int i = 0; i < data.Length; i++)
				data[i] = i % 5000 < 300 ? (byte)rnd.Next(256) : (byte)text[i % text.Length];

			byte[] image = PackAll(data, new MemoryStream());

			// Text repeats in all but 300 of every 5000 bytes, so the image must shrink below a
			// quarter of the input.
			Assert.True(image.Length < data.Length / 4);
			// The last byte of the image is the third table byte of the last block, carrying its
			// packed flag.
			Assert.Equal(0x80, image[image.Length - 1] & 0x80);
			Assert.Equal(data, Unpack(image));
		}

		[Fact]
		public void RandomBlockIsStoredAsIs()
		{
			var data = new byte[5000];
			new Random(3).NextBytes(data);

			byte[] image = PackAll(data, new MemoryStream());

			// Random bytes do not shrink, so the single block is stored raw: 16 header bytes, 5000
			// data bytes and 3 table bytes.
			Assert.Equal(16 + 5000 + 3, image.Length);
			Assert.Equal(0, image[image.Length - 1] & 0x80);
			Assert.Equal(data, Unpack(image));
		}

		[Fact]
		public void FailingBaseStreamDoesNotHangCloseReportsTheErrorAndLeavesNoHeader()
		{
			var target = new FailingStream();
			var stream = new PackStream(target, false);
			var data = new byte[Block];
			Exception writeError = null, closeError = null;

			// Writing more than two blocks on a background thread lets a hang show as a Join
			// timeout instead of a stuck test run.
			var writer = new Thread(() =>
			{
				try
				{
					stream.Write(data, 0, data.Length);
					stream.Write(data, 0, data.Length);
					stream.Write(data, 0, 10);
				}
				catch (IOException e) { writeError = e; }
				try { stream.Close(); }
				catch (IOException e) { closeError = e; }
			});
			writer.IsBackground = true;
			writer.Start();

			Assert.True(writer.Join(30000));
			// The position of the header holds 0, not the Q that starts a header.
			Assert.Equal(0, target.ToArray()[0]);
			Assert.Equal("disk full", writeError?.Message);
			Assert.Equal("disk full", closeError?.Message);
		}

		sealed class FailingStream : MemoryStream
		{
			public override void Write(byte[] buffer, int offset, int count)
			{
				throw new IOException("disk full");
			}
		}
	}
}
