/*
 * Builds and parses length-prefixed binary messages in one reusable byte buffer. Each message
 * starts with a 24-byte header: a fixed marker, the payload length, the command, the flags and the
 * timestamp as UTC ticks. Values follow in native byte order, written through pointer casts. To
 * send, call New, then the Write methods, then Send, which fills in the length and resets the
 * buffer. To receive, call Receive, then the Read methods in the order the sender wrote. count
 * marks the end of the data and pos the read cursor, and reads past count throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace Devart.Network
{
  internal sealed unsafe class NetMsg
  {
    /// <summary>
    /// The buffer starts at 64 KiB and only grows, through Extend.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] public NetMsg() { buffer = new byte[65536]; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void New(int command, int flags)
    {
      Command = command;
      Flags = flags;
      Timestamp = DateTime.UtcNow;
      // Resetting count discards anything written before; the length slot gets -1 here and its
      // real value in Send.
      count = 0;

      WriteInt32(0x47534d4e);
      WriteInt32(-1);
      WriteInt32(Command);
      WriteInt32(Flags);
      WriteDateTime(Timestamp);
    }

    public int Command
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get;
      [MethodImpl(MethodImplOptions.NoInlining)] private set;
    }

    public int Flags
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get;
      [MethodImpl(MethodImplOptions.NoInlining)] private set;
    }

    public DateTime Timestamp
    {
      [MethodImpl(MethodImplOptions.NoInlining)] get;
      [MethodImpl(MethodImplOptions.NoInlining)] private set;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteByte(byte value)
    {
      // Extend runs before every pointer store, so the write lands inside the array.
      Extend(1);

      fixed (byte* b = buffer)
        b[count++] = value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteInt16(short value)
    {
      Extend(2);

      fixed (byte* b = buffer)
      {
        *(short*)(b + count) = value;
        count += 2;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteInt32(int value)
    {
      Extend(4);

      fixed (byte* b = buffer)
      {
        *(int*)(b + count) = value;
        count += 4;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteInt64(long value)
    {
      Extend(8);

      fixed (byte* b = buffer)
      {
        *(long*)(b + count) = value;
        count += 8;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteFloat(float value)
    {
      Extend(4);

      fixed (byte* b = buffer)
      {
        *(float*)(b + count) = value;
        count += 4;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteDouble(double value)
    {
      Extend(8);

      fixed (byte* b = buffer)
      {
        *(double*)(b + count) = value;
        count += 8;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteGuid(Guid value)
    {
      Extend(16);

      fixed (byte* b = buffer)
      {
        *(Guid*)(b + count) = value;
        count += 16;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteDateTime(DateTime value)
    {
      // Stored as UTC ticks, so ReadDateTime returns the same instant with Kind Utc.
      Extend(8);

      fixed (byte* b = buffer)
      {
        *(long*)(b + count) = value.ToUniversalTime().Ticks;
        count += 8;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteTimeSpan(TimeSpan value)
    {
      Extend(8);

      fixed (byte* b = buffer)
      {
        *(long*)(b + count) = value.Ticks;
        count += 8;
      }
    }

    /// <summary>
    /// Writes a 2-byte signed byte length, then the UTF-8 bytes; text must not be null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteText(string text)
    {
      int maxLength = Encoding.UTF8.GetMaxByteCount(text.Length);
      // The worst case is reserved before the exact count is known, which is why GetBytes below
      // may be passed maxLength as its limit.
      Extend(2 + maxLength);

      fixed (byte* b = buffer)
      fixed (char* c = text)
      {
        int length = text.Length;
        int dataLength = Encoding.UTF8.GetByteCount(c, length);
        // Because the length must fit in a short, text over 32767 bytes is cut. A char encodes to
        // at most 3 bytes, so each pass drops the excess / 3 chars, rounded up. For 12000
        // three-byte chars (36000 bytes), the excess is 3233, so 1078 chars are dropped, leaving
        // 10922 chars and 32766 bytes. A trailing high surrogate is dropped too, so no pair is
        // split.
        while (dataLength > short.MaxValue)
        {
          length -= (dataLength - short.MaxValue + 2) / 3;
          if (char.IsHighSurrogate(c[length - 1]))
            length--;
          dataLength = Encoding.UTF8.GetByteCount(c, length);
        }

        dataLength = Encoding.UTF8.GetBytes(c, length, b + count + 2, maxLength);

        *(short*)(b + count) = (short)dataLength;
        count += 2 + dataLength;
      }
    }

    /// <summary>
    /// Flattens the InnerException chain innermost first, each entry as a NotNull tag, a message
    /// and a stack trace, and ends with a Null tag; ReadException relies on this order to rebuild
    /// the chain.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteException(Exception exception)
    {
      List<Exception> list = new List<Exception>();

      while (exception != null)
      {
        list.Add(exception);
        exception = exception.InnerException;
      }

      for (int i = list.Count - 1; i >= 0; i--)
      {
        WriteByte((byte)TagType.NotNull);
        WriteText(list[i].Message ?? string.Empty);
        WriteText(list[i].StackTrace ?? string.Empty);
      }

      WriteByte((byte)TagType.Null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Extend(int size)
    {
      // Grows the buffer to count + size rounded up to a multiple of 4096, capped at int.MaxValue;
      // needing 65537 bytes gives 69632. Adding as long keeps the sum from overflowing int.
      long required = (long)count + size;
      if (buffer.Length < required)
      {
        long newSize = (required + bufferIncrement - 1) & ~(long)(bufferIncrement - 1);
        Array.Resize(ref buffer, (int)Math.Min(newSize, int.MaxValue));
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Send(Stream stream)
    {
      if (count == 0)
        throw new InvalidOperationException("The message is empty.");

      // Offset 4 is the length slot written by New; it receives the payload size, excluding the
      // 24-byte header.
      fixed (byte* b = buffer)
        *(int*)(b + 4) = count - 24;

      stream.Write(buffer, 0, count);
      stream.Flush();
      // With count at 0, a second Send without a New throws.
      count = 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public byte ReadByte()
    {
      CheckReadLength(1);

      fixed (byte* b = buffer)
        return b[pos++];
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public short ReadInt16()
    {
      CheckReadLength(2);

      fixed (byte* b = buffer)
      {
        short value = *(short*)(b + pos);
        pos += 2;
        return value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int ReadInt32()
    {
      CheckReadLength(4);

      fixed (byte* b = buffer)
      {
        int value = *(int*)(b + pos);
        pos += 4;
        return value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public long ReadInt64()
    {
      CheckReadLength(8);

      fixed (byte* b = buffer)
      {
        long value = *(long*)(b + pos);
        pos += 8;
        return value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float ReadFloat()
    {
      CheckReadLength(4);

      fixed (byte* b = buffer)
      {
        float value = *(float*)(b + pos);
        pos += 4;
        return value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public double ReadDouble()
    {
      CheckReadLength(8);

      fixed (byte* b = buffer)
      {
        double value = *(double*)(b + pos);
        pos += 8;
        return value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime ReadDateTime()
    {
      CheckReadLength(8);

      fixed (byte* b = buffer)
      {
        DateTime value = new DateTime(*(long*)(b+pos), DateTimeKind.Utc);
        pos += 8;
        return value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public TimeSpan ReadTimeSpan()
    {
      CheckReadLength(8);

      fixed (byte* b = buffer)
      {
        TimeSpan value = new TimeSpan(*(long*)(b + pos));
        pos += 8;
        return value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Guid ReadGuid()
    {
      CheckReadLength(16);

      fixed (byte* b = buffer)
      {
        Guid value = *(Guid*)(b + pos);
        pos += 16;
        return value;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string ReadText()
    {
      // A negative length makes CheckReadLength throw.
      short length = ReadInt16();
      if (length == 0)
        return string.Empty;

      CheckReadLength(length);
      string value = Encoding.UTF8.GetString(buffer, pos, length);
      pos += length;

      return value;
    }

    static FieldInfo exceptionRemoteStackTraceStringField;

    /// <summary>
    /// Each entry wraps the previously read one as its InnerException, which restores the original
    /// nesting. The result is plain Exception objects that carry only a message and a stack trace,
    /// or null when the first tag is Null. The stack trace is stored in a non-public Exception
    /// field, looked up by reflection once and cached in the static above.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Exception ReadException()
    {
      Exception result = null;

      while (ReadByte() != (byte)TagType.Null)
      {
        string message = ReadText();
        result = new Exception(message, result);

        string stackTrace = ReadText();
        if (exceptionRemoteStackTraceStringField == null)
          exceptionRemoteStackTraceStringField = typeof(Exception).GetField("_remoteStackTraceString", BindingFlags.NonPublic | BindingFlags.Instance);

        exceptionRemoteStackTraceStringField.SetValue(result, stackTrace);
      }

      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CheckReadLength(int bytes)
    {
      if (bytes < 0 || bytes > count - pos)
        throw new InvalidOperationException("No enough bytes left to perform this read operation.");
    }

    /// <summary>
    /// Reads the 24-byte header into the start of the buffer, checks the marker and the length,
    /// then reads the payload right after it. count is set to 24 first so the header reads pass
    /// CheckReadLength, then raised to 24 + length. pos ends at 24, the first payload byte.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Receive(Stream stream)
    {
      count = 0;
      pos = 0;

      ReadBytes(stream, 0, 24);

      count = 24;
      if (ReadInt32() != 0x47534d4e)
        throw new InvalidOperationException("A message stream desynchronization occured.");

      int length = ReadInt32();
      // Bounding length keeps count += length from overflowing.
      if (length < 0 || length > int.MaxValue - 24)
        throw new InvalidOperationException("A message stream desynchronization occured.");

      count += length;
      Command = ReadInt32();
      Flags = ReadInt32();
      Timestamp = ReadDateTime();

      if (count != 24)
      {
        // count already includes the payload, so Extend(0) grows the buffer to hold it.
        Extend(0);
        ReadBytes(stream, 24, count - 24);
      }
    }

    /// <summary>
    /// Stream.Read may return fewer bytes than asked, so this loops until exactly size bytes are
    /// stored at offset. A zero return before then means the stream ended, and it throws
    /// EndOfStreamException.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ReadBytes(Stream stream, int offset, int size)
    {
      int read = 0;
      while (true)
      {
        int left = size - read;
        int b = stream.Read(buffer, offset + read, left);

        if (b == left)
          break;

        if (b == 0)
          throw new EndOfStreamException();

        read += b;
      }
    }

    private const int bufferIncrement = 4096;

    private byte[] buffer;
    private int count, pos;
  }
}
