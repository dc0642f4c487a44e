/*
 * Reads and writes big-endian numbers, strings and byte blocks in one growable array. Writes
 * append at top and grow the array when needed. Reads take from position after a bounds check.
 * Strings carry a 16-bit byte-length prefix and data blocks a 32-bit one, so a reader must call
 * the matching reads in the order the writer used.
 */
using System;
using System.Text;

/// <summary>
/// Growable big-endian byte buffer (Java DataInput/DataOutput style). Writes append at length(),
/// reads advance offset(); readUTF/writeUTF use an unsigned short byte length and UTF-8,
/// readData/writeData an int length.
/// </summary>
public class ByteBuffer
{
	/// <summary>
	/// Only array[0, top) is content, and position stays between 0 and top.
	/// </summary>
	private byte[] array;
	private int top;
	private int position;

	public ByteBuffer()
	{
		array = new byte[32];
	}

	/// <summary>
	/// The given array is read in place, not copied; because top equals its length, any write of at
	/// least one byte first copies it into a larger array.
	/// </summary>
	public ByteBuffer(byte[] data)
	{
		array = data ?? new byte[0];
		top = array.Length;
	}

	public int length()
	{
		return top;
	}

	public int offset()
	{
		return position;
	}

	public void setOffset(int offset)
	{
		// An offset equal to top is allowed and means everything has been read.
		if (offset < 0 || offset > top) throw new ArgumentOutOfRangeException("offset", offset, "buffer length " + top);
		position = offset;
	}

	/// <summary>
	/// A copy of the whole content, from 0 to length(), whatever has been read.
	/// </summary>
	public byte[] toArray()
	{
		byte[] bytes = new byte[top];
		Array.Copy(array, 0, bytes, 0, top);
		return bytes;
	}

	private void need(int n)
	{
		// The check runs before position moves, so a short buffer throws and leaves the offset
		// unchanged.
		if (position + n > top) throw new IndexOutOfRangeException("read past end: offset " + position + " + " + n + " > " + top);
	}

	private void grow(int n)
	{
		if (top + n <= array.Length) return;
		// The array doubles, or grows to exactly what is needed: with 32 bytes, top 30 and a
		// 100-byte write, it grows to 130.
		byte[] bigger = new byte[Math.Max(array.Length * 2, top + n)];
		Array.Copy(array, 0, bigger, 0, top);
		array = bigger;
	}

	public int readByte()
	{
		need(1);
		// The sbyte cast gives -128..127, so 0xFF reads as -1.
		return (sbyte)array[position++];
	}

	public int readUnsignedByte()
	{
		need(1);
		return array[position++];
	}

	public bool readBoolean()
	{
		return readUnsignedByte() != 0;
	}

	public short readShort()
	{
		return (short)readUnsignedShort();
	}

	public int readUnsignedShort()
	{
		need(2);
		// The first byte is the high one: 0x01 0x02 reads as 258.
		int v = (array[position] << 8) | array[position + 1];
		position += 2;
		return v;
	}

	public int readInt()
	{
		need(4);
		int v = (array[position] << 24) | (array[position + 1] << 16) | (array[position + 2] << 8) | array[position + 3];
		position += 4;
		return v;
	}

	public long readLong()
	{
		// The uint casts stop the low half's sign bit from spilling into the high 32 bits.
		long high = (uint)readInt();
		long low = (uint)readInt();
		return (high << 32) | low;
	}

	public float readFloat()
	{
		return BitConverter.Int32BitsToSingle(readInt());
	}

	public double readDouble()
	{
		return BitConverter.Int64BitsToDouble(readLong());
	}

	public string readUTF()
	{
		// The length counts UTF-8 bytes, not characters.
		int len = readUnsignedShort();
		need(len);
		string s = Encoding.UTF8.GetString(array, position, len);
		position += len;
		return s;
	}

	public byte[] readData()
	{
		int len = readInt();
		if (len < 0) throw new IndexOutOfRangeException("negative data length " + len);
		need(len);
		byte[] bytes = new byte[len];
		Array.Copy(array, position, bytes, 0, len);
		position += len;
		return bytes;
	}

	public void writeByte(int b)
	{
		grow(1);
		array[top++] = (byte)b;
	}

	public void writeBoolean(bool b)
	{
		writeByte(b ? 1 : 0);
	}

	public void writeShort(int s)
	{
		grow(2);
		// Only the low 16 bits are kept, so 65535 reads back as -1 through readShort.
		array[top++] = (byte)(s >> 8);
		array[top++] = (byte)s;
	}

	public void writeInt(int i)
	{
		grow(4);
		array[top++] = (byte)(i >> 24);
		array[top++] = (byte)(i >> 16);
		array[top++] = (byte)(i >> 8);
		array[top++] = (byte)i;
	}

	public void writeLong(long l)
	{
		writeInt((int)(l >> 32));
		writeInt((int)l);
	}

	public void writeDouble(double d)
	{
		writeLong(BitConverter.DoubleToInt64Bits(d));
	}

	public void writeUTF(string s)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(s ?? "");
		// 0xFFFF is the most the 16-bit length prefix can hold.
		if (bytes.Length > 0xFFFF) throw new ArgumentException("UTF string too long: " + bytes.Length + " bytes");
		writeShort(bytes.Length);
		writeBytes(bytes, 0, bytes.Length);
	}

	public void writeData(byte[] data)
	{
		// A null block is written as length 0 and reads back as an empty array.
		if (data == null) data = new byte[0];
		writeInt(data.Length);
		writeBytes(data, 0, data.Length);
	}

	/// <summary>
	/// Raw bytes with no length before them.
	/// </summary>
	public void writeBytes(byte[] data, int offset, int len)
	{
		grow(len);
		Array.Copy(data, offset, array, top, len);
		top += len;
	}
}
