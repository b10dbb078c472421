// Stand-in for the engine: Godot.Collections.Array<T> over a managed list. Not the engine's code.
using System.Collections;
using System.Collections.Generic;

namespace Godot.Collections;

public sealed class Array<T> : IEnumerable<T>
{
    private readonly List<T> _items;

    public Array(IEnumerable<T> items) => _items = new List<T>(items);

    public T this[int index]
    {
        get => _items[index];
        set => _items[index] = value;
    }

    public int Count => _items.Count;
    public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>An untyped array of variants.</summary>
public sealed class Array
{
    /// <summary>
    /// This Array has only indexing and Resize, far less than the engine's untyped array.
    /// </summary>
    private readonly List<Variant> _items = new();

    public Variant this[int index]
    {
        get => _items[index];
        set => _items[index] = value;
    }

    public Error Resize(int newSize)
    {
        while (_items.Count > newSize) _items.RemoveAt(_items.Count - 1);
        while (_items.Count < newSize) _items.Add(default);
        return Error.Ok;
    }
}
