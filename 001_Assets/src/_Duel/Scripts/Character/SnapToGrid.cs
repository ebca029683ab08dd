using UnityEngine;

// Page snapping of a swiped layout (the menu pages, the selection screens, the shop's item list) or of a
// highlight bar: page i stands at offset + direction * i * gridSize along the axis (direction -1: the
// content moves left as the page number grows). A snap slides the object there over a short tween.
public class SnapToGrid
{
	private const float snapTime = 0.3f;

	private int gridCount;
	private float gridSize;
	private int offset;
	private int selectedGrid;

	public void AssignValue(int _gridCount, float _gridSize, int _offset)
	{
		gridCount = _gridCount;
		gridSize = _gridSize;
		offset = _offset;
	}

	// After a free swipe: snaps the content (pages running leftward) to the page nearest its position,
	// within the gridCount pages.
	public void StartSnapping(int _currentPos, GameObject _obj)
	{
		int grid = gridSize != 0f ? (int)System.Math.Round((offset - _currentPos) / gridSize) : 0;
		selectedGrid = Clamp(grid);
		Move(_obj, offset - selectedGrid * gridSize, "x");
	}

	// Slides the object from page _from to page _to.
	public void StartSnapping(int _from, int _to, GameObject _obj, float _direction, string _axis)
	{
		selectedGrid = _to;
		SetPosition(_obj, offset + _direction * _from * gridSize, _axis);
		Move(_obj, offset + _direction * selectedGrid * gridSize, _axis);
	}

	public int GetSelectedGrid()
	{
		return selectedGrid;
	}

	private int Clamp(int _grid)
	{
		return gridCount > 0 ? System.Math.Max(0, System.Math.Min(_grid, gridCount - 1)) : 0;
	}

	private static void SetPosition(GameObject _obj, float _value, string _axis)
	{
		Vector3 pos = _obj.transform.localPosition;
		if (_axis == "y")
			pos.y = _value;
		else
			pos.x = _value;
		_obj.transform.localPosition = pos;
	}

	private static void Move(GameObject _obj, float _value, string _axis)
	{
		if (_axis == "y")
			LeanTween.moveLocalY(_obj, _value, snapTime);
		else
			LeanTween.moveLocalX(_obj, _value, snapTime);
	}
}
