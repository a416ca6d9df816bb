/// <summary>
/// NGUI-style list: a growing buffer of which the first size items are used.
/// </summary>
public class BetterList<T>
{
    public T[] buffer = new T[8];
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    public void Add(T item)
    {
        // When the buffer is full it doubles: the ninth Add grows 8 slots to 16.
        if (size == buffer.Length)
        {
            System.Array.Resize(ref buffer, size * 2);
        }
        buffer[size++] = item;
    }

    public bool Remove(T item)
    {
        // Only the used slots 0..size-1 are searched, and the first match is removed.
        int i = System.Array.IndexOf(buffer, item, 0, size);
        if (i < 0)
        {
            return false;
        }
        RemoveAt(i);
        return true;
    }

    public void RemoveAt(int index)
    {
        --size;
        // Shifts the later items one slot left. For example, with size 5 and index 1, size becomes
        // 4 and 3 items move from 2..4 to 1..3.
        System.Array.Copy(buffer, index + 1, buffer, index, size - index);
        // The vacated last slot gets the default value so it no longer holds the moved item.
        buffer[size] = default(T);
    }

    public void Clear()
    {
        size = 0;
    }

    public T[] ToArray()
    {
        T[] items = new T[size];
        System.Array.Copy(buffer, items, size);
        return items;
    }
}
