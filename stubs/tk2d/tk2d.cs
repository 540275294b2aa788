// Stand-in for 2D Toolkit (tk2d): sprites keep their sprite name, collection, colour, scale and
// dimensions; text meshes keep their text; buttons raise their events when the host presses and
// releases them; the camera and its anchors keep their settings. Nothing is drawn. Not tk2d's code.
using UnityEngine;

public class tk2dSpriteCollectionData : Object
{
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public tk2dSpriteCollectionData Collection { get; private set; }
	public string spriteName { get; private set; }

	public void SetSprite(string name)
	{
		spriteName = name;
	}

	public void SetSprite(tk2dSpriteCollectionData collection, string name)
	{
		Collection = collection;
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(100f, 100f);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;

	// The host's part: a finger goes down on the button, and up.
	public void Press()
	{
		ButtonDownEvent?.Invoke(this);
	}

	public void Release()
	{
		ButtonUpEvent?.Invoke(this);
	}
}

public class tk2dCamera : MonoBehaviour
{
	public static tk2dCamera Instance
	{
		get { return (tk2dCamera)FindObjectOfType(typeof(tk2dCamera)); }
	}
}

public class tk2dCameraAnchor : MonoBehaviour
{
	public Vector2 AnchorOffsetPixels;
}
