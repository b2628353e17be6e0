using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TELBELIA.Report.PrintService.Bread
{
	/// <summary>
	/// Rows of cells. A cell stands in the row at its first column; the columns it spans hold null.
	/// </summary>
	public class Table : Item
	{
		public class Column
		{
			public enum SizePolicy
			{
				/// <summary>As wide as the column's widest cell.</summary>
				Auto,
				/// <summary>These columns share out the rest of the width.</summary>
				FitWindow,
				/// <summary>Keeps its width when the table is too wide; the other columns give way.</summary>
				Fixed
			}
		}

		internal readonly List<List<Item>> Rows = new List<List<Item>>();
		readonly Dictionary<int, Column.SizePolicy> policies_ = new Dictionary<int, Column.SizePolicy>();
		Column.SizePolicy policy_ = Column.SizePolicy.Auto;
		RectangleStyle.Border outline_;
		RectangleStyle.Border? cellBorder_;
		float borderWidth_;

		/// <summary>Adds a new table below the rows before it.</summary>
		public Table AppendTable()
		{
			var table = new Table();
			Append(table);
			return table;
		}

		/// <summary>
		/// Adds a row. Each string or Item starts a cell; a Style after it sets the cell's style and
		/// an int how many columns it spans.
		/// </summary>
		public void Append(params object[] cells)
		{
			Add(0, Rows.Count, cells);
		}

		/// <summary>Puts cells, as Append takes them, into a row from the given column on.</summary>
		public void Add(int col, int row, params object[] cells)
		{
			while (Rows.Count <= row)
				Rows.Add(new List<Item>());
			Item cell = null;
			foreach (var o in cells)
			{
				if (o is Style)
					cell.Style = (Style)o;
				else if (o is int)
					cell.ColumnSpan = (int)o;
				else
				{
					if (cell != null)
						col += cell.ColumnSpan;
					cell = o as Item ?? new Text(o.ToString());
					while (Rows[row].Count <= col)
						Rows[row].Add(null);
					Rows[row][col] = cell;
				}
			}
		}

		public Item GetItem(int col, int row)
		{
			return Rows[row][col];
		}

		/// <summary>Sets the columns' size policy; naming no column sets it for every column.</summary>
		public void SetColumnWidth(Column.SizePolicy policy, params int[] columns)
		{
			if (columns.Length == 0)
			{
				policy_ = policy;
				policies_.Clear();
			}
			foreach (var c in columns)
				policies_[c] = policy;
		}

		/// <summary>
		/// Lines on the given sides of the table's outline and of each cell, width centimetres wide.
		/// </summary>
		public void SetBorder(RectangleStyle.Border outline, RectangleStyle.Border? cells, float width)
		{
			outline_ = outline;
			cellBorder_ = cells;
			borderWidth_ = width;
		}

		Column.SizePolicy Policy(int col)
		{
			Column.SizePolicy policy;
			return policies_.TryGetValue(col, out policy) ? policy : policy_;
		}

		IEnumerable<Tuple<int, int, Item>> Cells()
		{
			for (int r = 0; r < Rows.Count; r++)
				for (int c = 0; c < Rows[r].Count; c++)
					if (Rows[r][c] != null)
						yield return Tuple.Create(c, r, Rows[r][c]);
		}

		static float Sum(float[] lengths, int from, int count)
		{
			return lengths.Skip(from).Take(count).Sum();
		}

		/// <summary>The columns' widths and the rows' heights when the table may be width wide.</summary>
		void Layout(Graphics g, float width, out float[] widths, out float[] heights)
		{
			widths = new float[Cells().Select(c => c.Item1 + c.Item3.ColumnSpan).DefaultIfEmpty().Max()];
			foreach (var c in Cells().Where(c => c.Item3.ColumnSpan == 1))
				widths[c.Item1] = Math.Max(widths[c.Item1], c.Item3.Measure(g, width).Width);
			var columns = Enumerable.Range(0, widths.Length);
			var fit = columns.Where(c => Policy(c) == Column.SizePolicy.FitWindow).ToList();
			var w = widths;
			var rest = width - columns.Except(fit).Sum(c => w[c]);
			foreach (var c in fit)
				widths[c] = Math.Max(0, rest) / fit.Count;
			if (fit.Count == 0 && rest < 0)
			{
				var fixedWidth = columns.Where(c => Policy(c) == Column.SizePolicy.Fixed).Sum(c => w[c]);
				var scale = Math.Max(0, width - fixedWidth) / (width - rest - fixedWidth);
				foreach (var c in columns.Where(c => Policy(c) != Column.SizePolicy.Fixed))
					widths[c] *= scale;
			}
			heights = new float[Rows.Count];
			foreach (var c in Cells().Where(c => c.Item3.RowSpan <= 1))
				heights[c.Item2] = Math.Max(heights[c.Item2], c.Item3.Measure(g, Sum(w, c.Item1, c.Item3.ColumnSpan)).Height);
		}

		internal override SizeF Measure(Graphics g, float width)
		{
			float[] widths, heights;
			Layout(g, width, out widths, out heights);
			return new SizeF(widths.Sum(), heights.Sum());
		}

		/// <summary>Draws the cells; a span past the last row is cut there.</summary>
		internal override void Draw(Graphics g, RectangleF bounds)
		{
			float[] widths, heights;
			Layout(g, bounds.Width, out widths, out heights);
			using (var pen = new Pen(Color.Black, borderWidth_ * Centimetre))
			{
				foreach (var c in Cells())
				{
					var cell = new RectangleF(bounds.X + Sum(widths, 0, c.Item1), bounds.Y + Sum(heights, 0, c.Item2),
						Sum(widths, c.Item1, c.Item3.ColumnSpan), Sum(heights, c.Item2, c.Item3.RowSpan));
					c.Item3.Draw(g, cell);
					DrawBorder(g, pen, cell, cellBorder_ ?? 0);
				}
				DrawBorder(g, pen, new RectangleF(bounds.Location, new SizeF(widths.Sum(), heights.Sum())), outline_);
			}
		}

		static void DrawBorder(Graphics g, Pen pen, RectangleF r, RectangleStyle.Border sides)
		{
			if ((sides & RectangleStyle.Border.Left) != 0)
				g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
			if ((sides & RectangleStyle.Border.Right) != 0)
				g.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
			if ((sides & RectangleStyle.Border.Bottom) != 0)
				g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
		}
	}
}
