using System;
using System.IO;
using RadCapTools;
using ScriptManagerWrappers;
using Xunit;

public class TouchPadTests
{
	// Writes a config under the data folder and returns its data-relative path.
	private static string config(string name, string items)
	{
		string folder = Path.Combine(RCT_Utils.ExecutionDirectory, "data", "menu");
		Directory.CreateDirectory(folder);
		// The Menu root keeps the file well formed even when items is empty, which the empty.xml
		// case relies on.
		File.WriteAllText(Path.Combine(folder, name), "<Menu>"+items+"</Menu>");
		return "menu/"+name;
	}

	private const string Square = "<Vertex x='0' y='0'/><Vertex x='1' y='0'/><Vertex x='1' y='1'/><Vertex x='0' y='1'/>";

	[Fact]
	public void InitTouchPadsAttachesEachShapeToItsItem()
	{
		// A single radius fills both radii, so radius='3' is recorded as 1 2 3 3, while xradius
		// and yradius give 3 and 4 separately.
		string path = config("shapes.xml",
			"<Item name='top'><TouchPad name='c' type='ellipse' mode='inside' x='1' y='2' radius='3'/>"+
			"<TouchPad name='o' type='ellipse' mode='outside' x='1.5' y='2' xradius='3' yradius='4'/></Item>"+
			"<Item name='group/tri'><TouchPad name='t' type='triangle' mode='inside'>"+
			"<Vertex x='0' y='0'/><Vertex x='1' y='0'/><Vertex x='0' y='1'/></TouchPad></Item>"+
			"<Item name='group/poly'><TouchPad name='p' type='polygon' mode='inside'>"+Square+"</TouchPad></Item>");
		FocusMenuItemWrapper top = new FocusMenuItemWrapper { Name = "top" };
		FocusMenuItemWrapper tri = new FocusMenuItemWrapper { Name = "tri" };
		FocusMenuItemWrapper poly = new FocusMenuItemWrapper { Name = "poly" };
		ControlGroupWrapper group = new ControlGroupWrapper { Name = "group", Controls = new MenuItemWrapper[] { tri, poly } };

		RCT_UI.initTouchPads(path, top, group);

		Assert.Equal(new[] { "ellipse Inside 1 2 3 3", "ellipse Outside 1.5 2 3 4" }, top.TouchPads);
		Assert.Equal(new[] { "triangle Inside 0 0 1 0 0 1" }, tri.TouchPads);
		Assert.Equal(new[] { "polygon Inside 0 0 1 0 1 1 0 1" }, poly.TouchPads);
	}

	[Fact]
	public void InitTouchPadsSkipsPaddedItemsUnknownTypesAndLaterMatches()
	{
		string path = config("rules.xml",
			"<Item name='padded'><TouchPad name='c' type='ellipse' mode='inside' x='0' y='0' radius='9'/></Item>"+
			"<Item name='unknown'><TouchPad name='s' type='star' mode='inside'/>"+
			"<TouchPad name='c' type='ellipse' mode='inside' x='0' y='0' radius='1'/></Item>"+
			"<Item name='twice'><TouchPad name='c' type='ellipse' mode='inside' x='0' y='0' radius='1'/></Item>"+
			"<Item name='twice'><TouchPad name='c' type='ellipse' mode='inside' x='0' y='0' radius='2'/></Item>");
		FocusMenuItemWrapper padded = new FocusMenuItemWrapper { Name = "padded" };
		// This pad is added first so that padded already holds one, and the call must then leave
		// it alone and ignore the radius 9 pad.
		padded.AddTouchPadEllipse(MenuItemWrapper.InsideTestModes.Outside, 5, 5, 5, 5);
		FocusMenuItemWrapper unknown = new FocusMenuItemWrapper { Name = "unknown" };
		FocusMenuItemWrapper twice = new FocusMenuItemWrapper { Name = "twice" };

		RCT_UI.initTouchPads(path, padded, unknown, twice);

		Assert.Equal(new[] { "ellipse Outside 5 5 5 5" }, padded.TouchPads);
		// The star pad is skipped but its ellipse sibling is still added, and of the two items
		// named twice only the first, with radius 1, is applied.
		Assert.Equal(new[] { "ellipse Inside 0 0 1 1" }, unknown.TouchPads);
		Assert.Equal(new[] { "ellipse Inside 0 0 1 1" }, twice.TouchPads);
	}

	[Fact]
	public void InitTouchPadsErrorPaths()
	{
		FocusMenuItemWrapper item = new FocusMenuItemWrapper { Name = "item" };
		string path = config("thin.xml", "<Item name='item'><TouchPad name='p' type='polygon' mode='inside'>"+
			"<Vertex x='0' y='0'/><Vertex x='1' y='0'/></TouchPad></Item>");
		// A polygon with only two vertices makes the call throw.
		Assert.Throws<ArgumentException>(() => RCT_UI.initTouchPads(path, item));

		// With no items the missing file is never opened.
		RCT_UI.initTouchPads("menu/missing.xml");

		// Empty here also shows that the failed call above recorded nothing on item.
		RCT_UI.initTouchPads(config("empty.xml", ""), item);
		Assert.Empty(item.TouchPads);
	}
}
