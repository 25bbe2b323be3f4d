// Stand-in for 2D Toolkit (tk2d) sprites: a sprite keeps its colour; nothing is drawn, so SetSprite does nothing.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { UpperLeft }

	public Color color = Color.white;

	public void SetSprite(string name) { }
}

public class tk2dSprite : tk2dBaseSprite { }
public class tk2dSlicedSprite : tk2dBaseSprite { }
public class tk2dSpriteCollectionData : MonoBehaviour { }

// Stand-in for tk2d's camera and its screen anchors; nothing is drawn, so anchors keep their place.
public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
}

public class tk2dCameraAnchor : MonoBehaviour
{
	public tk2dBaseSprite.Anchor AnchorPoint;
	public Vector2 AnchorOffsetPixels;

	public void ForceUpdateTransform() { }
}

// PGDBUpdater imports this namespace but uses nothing from it; a namespace needs a type to exist in the assembly.
namespace tk2dRuntime.TileMap { static class Marker { } }
