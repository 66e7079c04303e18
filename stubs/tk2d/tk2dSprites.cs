// Stand-in for 2D Toolkit's sprites, text mesh, camera and button: they hold what they show by name.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] string _spriteName = "";
	public int SortingOrder;
	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = _spriteName }; } }
	public void SetSprite(string name) { _spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }
public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	public string text { get { return _text; } set { _text = value; } }
	// The text shows as soon as it is set; there is no mesh to rebuild.
	public void Commit() { }
}

public class tk2dCamera : MonoBehaviour { }
public class tk2dButton : MonoBehaviour { }
