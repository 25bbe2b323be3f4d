/*
 * Places this object midway between two other transforms on X, Y or both, then adds an offset,
 * working in local or world space. It runs once at Start; call UpdateTransform again to follow
 * later moves.
 */
using UnityEngine;

public class PGTransformAnchor : MonoBehaviour
{
	public Transform Transform1;
	public Transform Transform2;
	
	public bool SetZ;		
	public float Z;	
	
	public ePGAnchorType Anchor; 				
	public bool LocalPosition = true;
	Vector3 _position;	

	public Vector2 offset;
			
	void Start()
	{
		UpdateTransform();
	}
	
	void Update()
	{
	}
	
	public void UpdateTransform()
	{		
		// Does nothing if either transform is unassigned or destroyed.
		if (!Transform1 || !Transform2) 
			return;							
		_position = Vector3.zero;
		// Local mode averages the two localPosition values, which only match this object's space
		// when the objects share a parent.
		if (LocalPosition)
		{		
			_position = transform.localPosition;
			if (SetZ)
				_position.z = Z;			
			switch (Anchor)
			{
				case ePGAnchorType.X_Only:
					_position.x = (Transform1.localPosition.x + Transform2.localPosition.x) / 2;
					break;
				case ePGAnchorType.Y_Only:					
					_position.y = (Transform1.localPosition.y + Transform2.localPosition.y) / 2;
					break;
				case ePGAnchorType.XAndY:
					_position.x = (Transform1.localPosition.x + Transform2.localPosition.x) / 2;
					_position.y = (Transform1.localPosition.y + Transform2.localPosition.y) / 2;
					break;
				default:
					break;
			}			
			// The offset is added on both axes for every anchor type: X_Only with offset (1, 2)
			// still moves y by 2.
			_position.x += offset.x;
			_position.y += offset.y;
			transform.localPosition = _position;
		}
		else
		{	
			_position = transform.position;
			if (SetZ)
				_position.z = Z;					
			switch (Anchor)
			{
				case ePGAnchorType.X_Only:
					_position.x = (Transform1.position.x + Transform2.position.x) / 2;
					break;
				case ePGAnchorType.Y_Only:					
					_position.y = (Transform1.position.y + Transform2.position.y) / 2;
					break;
				case ePGAnchorType.XAndY:
					_position.x = (Transform1.position.x + Transform2.position.x) / 2;
					_position.y = (Transform1.position.y + Transform2.position.y) / 2;
					break;
				default:
					break;
			}
			_position.x += offset.x;
			_position.y += offset.y;
			transform.position = _position;
		}
	}
}
