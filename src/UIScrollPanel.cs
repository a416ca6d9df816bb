using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of clones of the cell template, under content (or this object), named after it with their index
/// ("m_cell(2)"). The template itself is kept hidden.
/// </summary>
public class UIScrollPanel : MonoBehaviour
{
    public delegate void FillCell(GameObject cell, int index);

    public GameObject cell;
    public GameObject content;
    public int position;

    private readonly List<GameObject> cells = new List<GameObject>();

    public void Clear()
    {
        foreach (GameObject go in cells)
        {
            Destroy(go);
        }
        cells.Clear();
        cell.SetActive(false);
        position = 0;
    }

    public void Reset(int count, FillCell fill, object extra = null)
    {
        Clear();
        Transform parent = content != null ? content.transform : transform;
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(cell, parent);
            go.name = cell.name + "(" + i + ")";
            go.SetActive(true);
            cells.Add(go);
            fill(go, i);
        }
    }

    public void UpdateAllCell(FillCell fill)
    {
        for (int i = 0; i < cells.Count; i++)
        {
            fill(cells[i], i);
        }
    }

    public void MoveTo(int index)
    {
        position = index;
    }
}
