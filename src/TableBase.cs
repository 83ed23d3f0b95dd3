/// <summary>
/// Cell helpers of the text tables. The index is the boxed column number from a header Hashtable, or
/// null when the header lacks that column; a missing column, a short row or an empty cell gives the
/// default.
/// </summary>
public abstract class TableBase
{
	public static string GetCell(string[] cells, object index, string def = "")
	{
		if (index == null)
			return def;
		int i = (int)index;
		if (i < 0 || i >= cells.Length || cells[i] == string.Empty)
			return def;
		return cells[i];
	}

	public static int GetInt(string[] cells, object index, int def)
	{
		int ret;
		if (int.TryParse(GetCell(cells, index), out ret))
			return ret;
		return def;
	}
}
