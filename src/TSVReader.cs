using System.Linq;

public class TSVReader
{
	/// <summary>
	/// Splits lines on '\n' (a trailing '\r' dropped) and cells on '\t' into grid[column, line].
	/// The grid is one larger than the widest line and the line count, so callers loop up to each
	/// upper bound, exclusive.
	/// </summary>
	public static string[,] SplitTsvGrid(string tsvText)
	{
		string[][] cells = tsvText.Split('\n').Select(line => line.TrimEnd('\r').Split('\t')).ToArray();
		int width = cells.Max(line => line.Length);

		string[,] grid = new string[width + 1, cells.Length + 1];
		for (int y = 0; y < cells.Length; y++)
		{
			for (int x = 0; x < cells[y].Length; x++)
			{
				grid[x, y] = cells[y][x];
			}
		}
		return grid;
	}
}
