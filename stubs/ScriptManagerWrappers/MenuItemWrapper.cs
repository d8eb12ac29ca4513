// Stand-in for the game's menu item wrappers: each item records the touch pads added to it.
using System.Collections.Generic;
using System.Globalization;

namespace ScriptManagerWrappers
{
	public class MenuItemWrapper
	{
		public enum InsideTestModes { Inside, Outside }

		public string Name { get; set; }

		public void AddTouchPadEllipse(InsideTestModes mode, float cx, float cy, float rx, float ry)
		{
			record("ellipse", mode, cx, cy, rx, ry);
		}

		public void AddTouchPadTriangle(InsideTestModes mode, float x1, float y1, float x2, float y2, float x3, float y3)
		{
			record("triangle", mode, x1, y1, x2, y2, x3, y3);
		}

		public void AddTouchPadPolygon(InsideTestModes mode, float[] xy)
		{
			record("polygon", mode, xy);
		}

		// Each pad is kept as "shape mode numbers...", for example "ellipse Inside 1 2 3 3".
		protected List<string> _touchPads = new List<string>();

		private void record(string shape, InsideTestModes mode, params float[] values)
		{
			List<string> parts = new List<string> { shape, mode.ToString() };
			foreach (float value in values)
				parts.Add(value.ToString(CultureInfo.InvariantCulture));
			_touchPads.Add(string.Join(" ", parts));
		}
	}

	public class FocusMenuItemWrapper : MenuItemWrapper
	{
		public string[] TouchPads
		{
			get { return _touchPads.ToArray(); }
		}
	}

	public class ControlGroupWrapper : MenuItemWrapper
	{
		public MenuItemWrapper[] Controls { get; set; }
	}
}
