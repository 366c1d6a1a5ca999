// Stands in for the libplctag package's mappers (see Tag.cs): a BOOL takes one byte, a DINT four,
// little-endian. IPlcMapper is this stand-in's own tie between a mapper and Tag.
using System;
using System.Buffers.Binary;

namespace libplctag.DataTypes;

public interface IPlcMapper<T>
{
    int ElementSize { get; }
    byte[] Encode(T value);
    T Decode(byte[] data);
}

public class BoolPlcMapper : IPlcMapper<bool>, IPlcMapper<bool[]>
{
    public int ElementSize => 1;

    public byte[] Encode(bool[] value) => Array.ConvertAll(value, b => (byte)(b ? 1 : 0));

    public bool[] Decode(byte[] data) => Array.ConvertAll(data, b => b != 0);

    byte[] IPlcMapper<bool>.Encode(bool value) => Encode(new[] { value });

    bool IPlcMapper<bool>.Decode(byte[] data) => Decode(data)[0];
}

public class DintPlcMapper : IPlcMapper<int>, IPlcMapper<int[]>
{
    public int ElementSize => 4;

    public byte[] Encode(int[] value)
    {
        byte[] data = new byte[value.Length * 4];
        for (int i = 0; i < value.Length; i++)
            BinaryPrimitives.WriteInt32LittleEndian(data.AsSpan(i * 4), value[i]);
        return data;
    }

    public int[] Decode(byte[] data)
    {
        int[] value = new int[data.Length / 4];
        for (int i = 0; i < value.Length; i++)
            value[i] = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(i * 4));
        return value;
    }

    byte[] IPlcMapper<int>.Encode(int value) => Encode(new[] { value });

    int IPlcMapper<int>.Decode(byte[] data) => Decode(data)[0];
}
