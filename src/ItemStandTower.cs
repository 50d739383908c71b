/*
 * Tower stand whose column is stretched at Activate to reach down toward ManagerParams.YValue,
 * with the Bottom piece moved to the end of the column; it has no hit effect and no swing.
 */
using UnityEngine;

public class ItemStandTower : ItemStand {
	public Transform Top;
	public Transform Ring;
	public SpriteRenderer Column;
	public Transform Bottom;

	public float columnYCut;

	public override void Activate(Vector3 position) {
		defaultPosition = position;
		transform.position = position;
		_height = Mathf.Abs(ManagerParams.YValue - defaultPosition.y);
		_xValue = position.x;

		// E.g. YValue -5 and y 3 give 8; a column at local y -1 with columnYCut 0.5 leaves 6.5,
		// and Bottom goes to local y -7.5.
		_height -= Mathf.Abs(Column.transform.localPosition.y);
		_height -= columnYCut;
		Column.size = new Vector2( Column.size.x, _height );
		Bottom.transform.localPosition = new Vector3(Bottom.transform.localPosition.x, -(Mathf.Abs(Column.transform.localPosition.y) + _height), 0);
	}

	public override void Hit() {
	}

	/*******************************************\
	|* PUBLIC PROPERTIES                       *|
	\*******************************************/
	public override Vector3 TargetPoint {
		get { return transform.position; }
	}

	/*******************************************\
	|* PUBLIC METHODS                          *|
	\*******************************************/

	public override void SetXValue(float x) {
		transform.position = new Vector3(x, defaultPosition.y, defaultPosition.z);
	}
}
