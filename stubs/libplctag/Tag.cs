// Stands in for the libplctag package, which NuGet here does not serve, and for the controller,
// a device that is not rebuilt: each controller (Gateway and Path) is a table of tags in this
// process's memory, and every call answers at once. Only the members that logix uses are here.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using libplctag.DataTypes;

namespace libplctag;

public enum PlcType { ControlLogix }

public enum Protocol { ab_eip }

// Los bytes de cada tag, por controlador y nombre base, compartidos por todos los tipos de Tag
static class Controllers
{
    internal static readonly Dictionary<(string, string, string), byte[]> Tags = new();
}

public sealed class Tag<M, T> : IDisposable where M : IPlcMapper<T>, new()
{
    readonly M mapper = new M();
    T value;
    // Por qué Value no tiene valor; null cuando lo tiene
    string noValue;

    public string Name { get; set; }
    public string Gateway { get; set; }
    public string Path { get; set; }
    public PlcType PlcType { get; set; }
    public Protocol Protocol { get; set; }
    public TimeSpan Timeout { get; set; }
    public int? ElementCount { get; set; }

    public T Value
    {
        get => noValue == null ? value : throw new InvalidOperationException(noValue);
        set { this.value = value; noValue = null; }
    }

    /// <summary>
    /// Reads the addressed elements into Value; a tag never written, or too short, leaves Value
    /// without one, so that a write may still follow.
    /// </summary>
    public void Initialize()
    {
        var (key, index) = Address();
        int size = mapper.ElementSize;
        lock (Controllers.Tags)
        {
            if (!Controllers.Tags.TryGetValue(key, out byte[] data))
            {
                noValue = $"Tag '{Name}' holds no value";
                return;
            }
            int elements = data.Length / size;
            int count = ElementCount ?? (typeof(T).IsArray ? elements - index : 1);
            if (index >= elements || index + count > elements)
            {
                noValue = $"Tag '{Name}' holds {elements} elements, fewer than asked for";
                return;
            }
            Value = mapper.Decode(data.AsSpan(index * size, count * size).ToArray());
        }
    }

    /// <summary>
    /// Stores Value from the addressed element on, creating or lengthening the tag as needed.
    /// </summary>
    public void Write()
    {
        var (key, index) = Address();
        byte[] bytes = mapper.Encode(Value);
        int start = index * mapper.ElementSize;
        lock (Controllers.Tags)
        {
            Controllers.Tags.TryGetValue(key, out byte[] data);
            data ??= Array.Empty<byte>();
            if (data.Length < start + bytes.Length)
                Array.Resize(ref data, start + bytes.Length);
            bytes.CopyTo(data, start);
            Controllers.Tags[key] = data;
        }
    }

    public void Dispose() { }

    // "Nombre[i]" es el elemento i del tag "Nombre"; cualquier otro nombre es un tag propio
    ((string, string, string) key, int index) Address()
    {
        if (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(Gateway) || string.IsNullOrEmpty(Path))
            throw new InvalidOperationException("Name, Gateway and Path must be set");
        if (Timeout <= TimeSpan.Zero)
            throw new ArgumentOutOfRangeException(nameof(Timeout), "Timeout must be greater than 0");
        Match element = Regex.Match(Name, @"^(.+)\[(\d+)\]$");
        return element.Success
            ? ((Gateway, Path, element.Groups[1].Value), int.Parse(element.Groups[2].Value))
            : ((Gateway, Path, Name), 0);
    }
}
