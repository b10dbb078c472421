// Stand-in for the engine: Godot.Collections.Array<T> over a managed list. Not the engine's code.
using System.Collections;
using System.Collections.Generic;

namespace Godot.Collections;

public sealed class Array<T> : IList<T>, IReadOnlyList<T>
{
    private readonly List<T> _items;

    public Array() => _items = new List<T>();

    public Array(IEnumerable<T> items) => _items = new List<T>(items);

    public T this[int index]
    {
        get => _items[index];
        set => _items[index] = value;
    }

    public int Count => _items.Count;
    public bool IsReadOnly => false;
    public void Add(T item) => _items.Add(item);
    public void Clear() => _items.Clear();
    public bool Contains(T item) => _items.Contains(item);
    public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
    public int IndexOf(T item) => _items.IndexOf(item);
    public void Insert(int index, T item) => _items.Insert(index, item);
    public bool Remove(T item) => _items.Remove(item);
    public void RemoveAt(int index) => _items.RemoveAt(index);
    public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>An untyped array of variants.</summary>
public sealed class Array : IEnumerable<Variant>
{
    private readonly List<Variant> _items = new();

    public Variant this[int index]
    {
        get => _items[index];
        set => _items[index] = value;
    }

    public int Count => _items.Count;

    public void Add(Variant item) => _items.Add(item);

    public Error Resize(int newSize)
    {
        while (_items.Count > newSize) _items.RemoveAt(_items.Count - 1);
        while (_items.Count < newSize) _items.Add(default);
        return Error.Ok;
    }

    public IEnumerator<Variant> GetEnumerator() => _items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
