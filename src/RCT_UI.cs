/*
 * Loads touch pad shapes from an XML file under the data directory and attaches them to menu
 * items. initTouchPads reads the file, then initItems walks the items. It descends into control
 * groups and builds slash-joined paths, which it matches against each Item element's name
 * attribute. readTouchPad turns each TouchPad child into an ellipse, triangle or polygon, and
 * attachTo passes that shape's geometry and its inside or outside mode to the item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Drawing;
using ScriptManagerWrappers;

namespace RadCapTools
{
	/// <summary>
	/// A shape that registers itself on a menu item; Mode stays Inside unless it is set, and is
	/// passed along with the geometry when the shape is attached.
	/// </summary>
	internal abstract class TouchPad
	{
		public MenuItemWrapper.InsideTestModes Mode
		{
			get { return _mode; }
			set { _mode = value; }
		}

		public abstract void attachTo(MenuItemWrapper item);

		private MenuItemWrapper.InsideTestModes _mode = MenuItemWrapper.InsideTestModes.Inside;
	}

	internal class EllipseTouchPad : TouchPad
	{
		/// <summary>
		/// Circle case: both radii take the same value, so a radius of 5 is attached as rx = ry =
		/// 5.
		/// </summary>
		public EllipseTouchPad(PointF center, float radius)
		{
			_center = center;
			_rx = radius;
			_ry = radius;
		}

		public EllipseTouchPad(PointF center, float xRadius, float yRadius)
		{
			_center = center;
			_rx = xRadius;
			_ry = yRadius;
		}

		public override void attachTo(MenuItemWrapper item)
		{
			item.AddTouchPadEllipse(Mode, _center.X, _center.Y, _rx, _ry);
		}

		private PointF _center;
		private float _rx;
		private float _ry;
	}

	internal class TriangleTouchPad : TouchPad
	{
		public TriangleTouchPad(PointF v1, PointF v2, PointF v3)
		{
			_v1 = v1;
			_v2 = v2;
			_v3 = v3;
		}

		public override void attachTo(MenuItemWrapper item)
		{
			item.AddTouchPadTriangle(Mode, _v1.X, _v1.Y, _v2.X, _v2.Y, _v3.X, _v3.Y);
		}

		private PointF _v1;
		private PointF _v2;
		private PointF _v3;
	}

	internal class PolygonTouchPad : TouchPad
	{
		public PolygonTouchPad(PointF[] points)
		{
			// Fewer than three points cannot enclose an area, so construction fails instead of
			// storing the shape.
			if (points.Length < 3)
			{
				throw new ArgumentException("Too few vertices for a polygon touchpad");
			}

			// Flattens the points into x0,y0,x1,y1,...; three points become a six-float array, the
			// layout that AddTouchPadPolygon receives.
			_points = new float[points.Length*2];
			for (int i = 0; i < points.Length; ++i)
			{
				_points[i*2+0] = points[i].X;
				_points[i*2+1] = points[i].Y;
			}
		}

		public override void attachTo(MenuItemWrapper item)
		{
			item.AddTouchPadPolygon(Mode, _points);
		}

		private float[] _points;
	}

	public class RCT_UI
	{
		private RCT_UI()
		{
		}

		/// <summary>
		/// Does nothing when no items are passed. Otherwise it reads cfgPath relative to the data
		/// directory and configures the focus items in items, including those nested in groups.
		/// </summary>
		public static void initTouchPads(string cfgPath, params MenuItemWrapper[] items)
		{
			if (items.Length == 0)
				return;

			string absPath = RCT_Utils.DataDirectory+"\\"+cfgPath.Replace('/', '\\');

			ScriptManagerManaged.Trace("Reading {0}", absPath);

			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs or entities named in the file are not fetched during
			// Load.
			doc.XmlResolver = null;
			doc.Load(absPath);

			XmlNodeList list = doc.GetElementsByTagName("Item");
			if (list.Count == 0)
			{
				ScriptManagerManaged.Trace("No items defined in "+absPath);
				return;
			}

			initItems(list, items, "");
		}

		/// <summary>
		/// Recursive walk, where path is the chain of enclosing group names. An item Ok inside
		/// group Main gets the path Main/Ok, which must equal an Item's name attribute. Focus items
		/// that already report touch pads are skipped.
		/// </summary>
		private static void initItems(XmlNodeList nodes, MenuItemWrapper[] items, string path)
		{

			foreach (MenuItemWrapper item in items)
			{
				string itemPath;
				if (path.Length == 0)
					itemPath = item.Name;
				else
					itemPath = path+"/"+item.Name;

				// Handle controlgroups
				ControlGroupWrapper controlGroup = item as ControlGroupWrapper;
				// Groups get no pads themselves; their controls are processed with the group's
				// path as a prefix.
				if (controlGroup != null)
				{
					ScriptManagerManaged.Trace("Reading group {0} ({1})", controlGroup.Name, itemPath);
					initItems(nodes, controlGroup.Controls, itemPath);
				}
				else
				{
					FocusMenuItemWrapper focusItem = item as FocusMenuItemWrapper;
					if (focusItem != null)
					{
						ScriptManagerManaged.Trace("Reading focus item {0} ({1})", focusItem.Name, itemPath);
						if (focusItem.TouchPads.Length == 0)
						{
							foreach (XmlNode node in nodes)
							{
								// Linear search over all Item nodes for each focus item; only the
								// first node with a matching name is used, because of the break.
								if (node.Attributes["name"].Value == itemPath)
								{
									foreach (XmlNode touchNode in node.ChildNodes)
									{
										if (touchNode.Name == "TouchPad")
										{
											ScriptManagerManaged.Trace("Reading touchpad {0} for {1}", touchNode.Attributes["name"].Value, itemPath);

											TouchPad touchPad = readTouchPad(touchNode);
											// An unknown type value yields null; that pad is
											// logged and skipped, so the item's other pads still
											// attach.
											if (touchPad == null)
											{
												ScriptManagerManaged.Trace("Unable to read touchpad!");
												continue;
											}

											touchPad.attachTo(focusItem);
										}
									}
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one TouchPad from its mode, type and shape attributes, and returns null when the
		/// type is not recognised.
		/// </summary>
		private static TouchPad readTouchPad(XmlNode node)
		{
			MenuItemWrapper.InsideTestModes mode = MenuItemWrapper.InsideTestModes.Inside;
			// Any mode other than inside or outside keeps the Inside default.
			switch (node.Attributes["mode"].Value)
			{
				case "inside": mode = MenuItemWrapper.InsideTestModes.Inside; break;
				case "outside": mode = MenuItemWrapper.InsideTestModes.Outside; break;
			}

			NumberStyles style = NumberStyles.Any;
			// Numbers are parsed with en-US rules, so 1.5 reads as one and a half whatever the
			// machine's culture is; NumberStyles.Any also accepts signs, exponents and thousands
			// separators.
			CultureInfo provider = new CultureInfo("en-US");

			TouchPad touchPad = null;

			switch (node.Attributes["type"].Value)
			{
				case "ellipse":
				{
					float cx = float.Parse(node.Attributes["x"].Value, style, provider);
					float cy = float.Parse(node.Attributes["y"].Value, style, provider);

					// A radius attribute takes precedence; xradius and yradius are read only when
					// radius is absent.
					if (node.Attributes.GetNamedItem("radius") != null)
					{
						float r = float.Parse(node.Attributes["radius"].Value, style, provider);
						touchPad = new EllipseTouchPad(new PointF(cx, cy), r,r);
					}
					else
					{
						float rx = float.Parse(node.Attributes["xradius"].Value, style, provider);
						float ry = float.Parse(node.Attributes["yradius"].Value, style, provider);
						touchPad = new EllipseTouchPad(new PointF(cx, cy), rx,ry);
					}
					break;
				}
				case "triangle":
				{
					// Vertex children fill the slots in document order, other child elements are
					// ignored, and unfilled slots stay at (0,0).
					PointF[] vertices = new PointF[3];
					int i = 0;

					foreach (XmlNode pointNode in node.ChildNodes)
					{
						if (pointNode.Name == "Vertex")
						{
							float x = float.Parse(pointNode.Attributes["x"].Value, style, provider);
							float y = float.Parse(pointNode.Attributes["y"].Value, style, provider);

							vertices[i++] = new PointF(x,y);
						}
					}

					touchPad = new TriangleTouchPad(vertices[0],vertices[1],vertices[2]);
					break;
				}
				case "polygon":
				{
					// Any number of vertices is collected here; PolygonTouchPad rejects fewer than
					// three.
					List<PointF> vertices = new List<PointF>();

					foreach (XmlNode pointNode in node.ChildNodes)
					{
						if (pointNode.Name == "Vertex")
						{
							float x = float.Parse(pointNode.Attributes["x"].Value, style, provider);
							float y = float.Parse(pointNode.Attributes["y"].Value, style, provider);

							vertices.Add(new PointF(x,y));
						}
					}

					touchPad = new PolygonTouchPad(vertices.ToArray());
					break;
				}
			}

			if (touchPad != null)
				touchPad.Mode = mode;

			return touchPad;
		}
	}
}
