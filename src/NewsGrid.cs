using UnityEngine;
using System.Linq;

/// <summary>
/// Lays out the news rows in a column, newest first; rows are named by their date, yyyy-mm-dd.
/// </summary>
public class NewsGrid : MonoBehaviour
{
	public float cellHeight = 120f;

	public void Reposition()
	{
		Transform[] rows = transform.Cast<Transform>().OrderByDescending(row => row.name, System.StringComparer.Ordinal).ToArray();
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i].SetSiblingIndex(i);
			rows[i].localPosition = new Vector3(0f, -i * cellHeight, 0f);
		}
	}
}
