/*
 * Compresses everything written to it into another stream, block by block, on a background thread.
 * Write fills one of two 1,048,576-byte buffers, and when one is full it hands it to the packing
 * thread through two AutoResetEvents, then goes on filling the other. The thread packs each block
 * with BriefLZ, writes it packed or raw, and adds a 3-byte entry to a block table. Close hands
 * over the last partial block, stops the thread, fills in the 16-byte header reserved at the
 * start, and appends the table after the blocks.
 */
using System;
using System.IO;
using System.Threading;

namespace Devart.Compression {
	/// <exclude/>
	public sealed class PackStream : Stream, IDisposable {
		/// <summary>
		/// Size of each block buffer; a block's length must fit the 23 bits its table entry gives
		/// it.
		/// </summary>
		internal const int BlockMaxLen = 0x100000;

		Stream imageStream;	// compressed stream
		bool isCloseBaseStream;
		/// <summary>
		/// Where the header goes: the underlying stream's position when the constructor ran.
		/// </summary>
		long packStreamStart;
		/// <summary>
		/// Uncompressed bytes accepted by Write, returned as both Length and Position.
		/// </summary>
		long imageLength;
		/// <summary>
		/// Sum of the block bytes written, packed or raw, without the header or the table.
		/// </summary>
		long packLength;

		/// <summary>
		/// The two buffers alternate: Write fills one while the thread packs the other.
		/// </summary>
		Buffer gsaBuffer;
		Buffer dcgBuffer;
		/// <summary>
		/// Buffer Write is filling; the thread keeps its own local reference, which switches in
		/// step with this one.
		/// </summary>
		Buffer curBuf;

		/// <summary>
		/// Output of BriefLZ.Pack, used only by the packing thread.
		/// </summary>
		byte[] packedBuffer;
		byte[] imageBuffer;	// compressed blocks layout
		/// <summary>
		/// Number of blocks written; the table's used length is imageCount * 3.
		/// </summary>
		int imageCount;

		Thread packingThread;
		AutoResetEvent bufReady;
		AutoResetEvent bufWritten;
		BriefLZ briefLZ;

		/// <summary>
		/// Exception caught on the packing thread, read by Write and Close.
		/// </summary>
		Exception error;

		/// <exclude/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PackStream(Stream stream, bool closeBaseStream) {
			imageStream = stream;
			isCloseBaseStream = closeBaseStream;
			packStreamStart = stream.Position;
			// Reserves room for the header that Close fills in; the stream must be seekable and
			// allow SetLength.
			stream.SetLength(stream.Length + 16);
			stream.Position = packStreamStart + 16;

			gsaBuffer = new Buffer();
			gsaBuffer.buffer = new byte[BlockMaxLen];

			dcgBuffer = new Buffer();
			dcgBuffer.buffer = new byte[BlockMaxLen];

			curBuf = gsaBuffer;

			briefLZ = new BriefLZ();

			imageBuffer = new byte[4096];
			packedBuffer = new byte[BlockMaxLen];

			// Starts signaled because the thread holds no buffer yet, so the first full block
			// passes Write's wait at once.
			bufReady = new AutoResetEvent(true);
			bufWritten = new AutoResetEvent(false);
			packingThread = new Thread(new ParameterizedThreadStart(ThreadProc));
			packingThread.Start();
		}

		/// <exclude/>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);

			if (disposing) {
				if (isCloseBaseStream && imageStream != null) {
					imageStream.Dispose();
				}
				// With imageStream null, a later Close returns at its first check.
				imageStream = null;

				if (bufReady != null) {
					bufReady.Close();
					bufReady = null;
				}
				if (bufWritten != null) {
					bufWritten.Close();
					bufWritten = null;
				}
				if (briefLZ != null) {
					briefLZ.Dispose();
					briefLZ = null;
				}
				gsaBuffer = null;
				dcgBuffer = null;
				curBuf = null;
				packedBuffer = null;
				imageBuffer = null;
			}
		}

		/// <exclude/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.ValueType.System.IEquatable`1")]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override unsafe void Close() {
			if (imageStream == null) {
				return;
			}

			// Waits until the thread has finished the last full block handed to it, so it no
			// longer uses either buffer.
			bufReady.WaitOne();

			// A partial last block is handed over like a full one; for example 300 bytes written
			// in all leave count 300, packed as one block before the switch.
			if (error == null && curBuf.count > 0) {
				bufWritten.Set();
				bufReady.WaitOne();
				curBuf = curBuf == gsaBuffer ? dcgBuffer : gsaBuffer;
			}

			// A count of -1 in the buffer the thread looks at next makes it leave its loop; its
			// finally still sets bufReady, which releases the wait below.
			curBuf.count = -1;
			bufWritten.Set();
			bufReady.WaitOne();

			if (error == null) {
				long savepos = imageStream.Position;

				// Header layout: 'Q','M', the unpacked length at offset 2, and the packed length
				// at offset 9. The two longs overlap at byte 9; the packed length's eighth byte
				// falls in a spare 17th byte that is not written.
				var head = new byte[17];
				fixed (byte* c = head) {
					c[0] = (byte)'Q';	// 0x51
					c[1] = (byte)'M';	// 0x4D
					*(long*)(c + 2) = imageLength;
					*(long*)(c + 9) = packLength;
				}

				// The header goes into the space reserved by the constructor; the table then
				// follows the last block.
				imageStream.Position = packStreamStart;
				imageStream.Write(head, 0, 16);
				imageStream.Position = savepos;
				imageStream.Write(imageBuffer, 0, imageCount * 3);
			}

			if (isCloseBaseStream) {
				imageStream.Close();
			}
			base.Close();

			if (error != null) {
				throw new IOException(error.Message, error);
			}
		}

		/// <exclude/>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Write(byte[] buffer, int offset, int count) {
			while (count > 0) {
				// A block that failed to be written ends the stream; nothing more is taken.
				if (error != null) {
					throw new IOException(error.Message, error);
				}
				// Copies at most the space left; with 1,048,000 bytes held and 1,000 to write, 576
				// go in, the block is handed over, and the other 424 start the next buffer.
				int room = BlockMaxLen - curBuf.count;
				int len = count > room ? room : count;
				System.Buffer.BlockCopy(buffer, offset, curBuf.buffer, curBuf.count, len);
				imageLength += len;
				curBuf.count += len;

				offset += len;
				count -= len;

				if (curBuf.count == BlockMaxLen) {
					// Waits for the thread to finish the previous block before giving it this one,
					// so Write never refills a buffer still being packed.
					bufReady.WaitOne();
					bufWritten.Set();

					curBuf = curBuf == gsaBuffer ? dcgBuffer : gsaBuffer;
					curBuf.count = 0;
				}
			}
		}

		/// <exclude/>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private unsafe void ThreadProc(object obj) {
			// Starts on gsaBuffer as Write does, and both switch after each block, so buf is the
			// buffer Write just handed over.
			Buffer buf = gsaBuffer;
			bool isPacked;

			while (true) {
				try {
					bufWritten.WaitOne();

					if (buf.count < 0) {
						break;
					}

					isPacked = true;
					byte[] dataToWrite = packedBuffer;
					int length = briefLZ.Pack(buf.buffer, packedBuffer, buf.count);

					// A negative result from Pack makes the block be stored as is, with the packed
					// flag clear.
					if (length < 0) {
						isPacked = false;
						dataToWrite = buf.buffer;
						length = buf.count;
					}

					imageStream.Write(dataToWrite, 0, length);
					packLength += length;

					// Rounds the table size up to a multiple of 4096; with 1365 entries the next
					// needs 4098 bytes, so the table grows to 8192.
					int newSize = ((imageCount + 1) * 3 + 4095) & ~4095;
					if (newSize > imageBuffer.Length) {
						Array.Resize(ref imageBuffer, newSize);
					}
					fixed (byte* e = imageBuffer) {
						// Entry layout: the low 16 bits of the length in machine byte order, then
						// a byte with bits 16 to 22 plus 0x80 when packed; a packed length of
						// 0x12345 gives 0x2345 and 0x81.
						byte* o = e + imageCount * 3;
						*(short*)o = unchecked((short)length);
						o[2] = unchecked((byte)((length >> 16) | (isPacked ? 0x80 : 0)));
					}
					imageCount++;

					buf = buf == gsaBuffer ? dcgBuffer : gsaBuffer;
				}
				catch (Exception ex) {
					// The error is recorded here; Write and Close throw it, and Close leaves the
					// header and the table unwritten. The thread goes on switching buffers in step
					// with Write, so Write and Close still get their answers.
					error = ex;
					buf = buf == gsaBuffer ? dcgBuffer : gsaBuffer;
				}
				finally {
					// Set on every pass, including errors and the -1 stop, so whichever of Write
					// or Close is waiting gets released.
					bufReady.Set();
				}
			}
		}


		/// <exclude/>
		public override bool CanRead {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return false; }
		}

		/// <exclude/>
		public override bool CanSeek {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return false; }
		}

		/// <exclude/>
		public override bool CanTimeout {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return false; }
		}

		/// <exclude/>
		public override bool CanWrite {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return true; }
		}

		/// <exclude/>
		public override long Length {
			// Counts uncompressed bytes, not what reaches the underlying stream.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return imageLength; }
		}

		/// <exclude/>
		public override long Position {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return imageLength; }

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { throw new NotSupportedException(); }
		}

		/// <exclude/>
		public override int ReadTimeout {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { throw new NotSupportedException(); }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { throw new NotSupportedException(); }
		}

		/// <exclude/>
		public override int WriteTimeout {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { throw new NotSupportedException(); }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { throw new NotSupportedException(); }
		}

		/// <exclude/>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void SetLength(long value) {
			throw new InvalidOperationException();
		}

		/// <exclude/>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override long Seek(long offset, SeekOrigin origin) {
			throw new NotSupportedException();
		}

		/// <exclude/>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override int Read(byte[] buffer, int offset, int count) {
			throw new NotSupportedException();
		}

		/// <exclude/>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void Flush() {
		}

		/// <summary>
		/// Holds one block; count is the number of bytes filled, and -1 tells the packing thread to
		/// stop.
		/// </summary>
		sealed class Buffer {
			public byte[] buffer;
			public int count;
		}
	}
}
