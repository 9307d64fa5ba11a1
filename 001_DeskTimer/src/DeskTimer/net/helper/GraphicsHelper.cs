/*
 * Shrinks a path in place: a closed copy is widened with a pen twice the width, every second
 * figure of that outline is kept, and these replace the source path's figures before the same
 * object is returned.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DeskTimer.net.helper
{
	public class GraphicsHelper {
		public static GraphicsPath Shrink(GraphicsPath path, float width) {
			using (var tmp = new GraphicsPath()) {
				// enlarge the path
				tmp.AddPath(path, false);
				tmp.CloseAllFigures();
				tmp.Widen(new Pen(Color.Black, width * 2));

				var pos = 0;
				var ret = new GraphicsPath();

				while (pos < tmp.PointCount) {
					pos += CountNextFigure(tmp.PathData, pos);

					var size = CountNextFigure(tmp.PathData, pos);
					var points = new PointF[size];
					var types = new byte[size];

					System.Array.Copy(tmp.PathPoints, pos, points, 0, size);
					System.Array.Copy(tmp.PathTypes, pos, types, 0, size);
					pos += size;

					ret.AddPath(new GraphicsPath(points, types), false);
				}

				path.Reset();
				
				// store results back to the source path
				path.AddPath(ret, false);

				return path;
			}
		}

		private static int CountNextFigure(PathData data, int position) {
			var count = 0; //initial count

			for (var index = position; index < data.Types.Length; ++index) {
				count++;

				// 0x80 marks the point that closes a subpath; the count includes that point, or
				// runs to the end of the path.
				if ((data.Types[index] & 0x80) != 0)
					return count;
			}

			return count; //count last
		}
	}
}
